/*
 * Holds one shared SpiHandler, created and opened on the first Create call, which SpiApi's
 * constructors make. Open and Close do nothing, and SendRawBuffer hands the input array back as
 * the output.
 */
namespace TalnoVex
{
    public class SpiHandler
    {
        public static SpiHandler Obj;
        public void Open()
        {
        }
        public void Close()
        {
        }
        public static SpiHandler Create()
        {
            if (Obj == null)
            {
                Obj = new SpiHandler();
                Obj.Open();
            }
            return Obj;
        }

        public short SendRawBuffer(ESpiChannel aChannel, byte[] inBuffer, ref byte[] outBuffer)
        {
            short returnValue = 0;

            if (inBuffer.Length > 4) //Just a limitation for the minico
            {
                // Buffers over four bytes return -4 and leave outBuffer as it was; otherwise
                // outBuffer refers to the same array as inBuffer.
                return -4;
            }
            outBuffer = inBuffer;
            return returnValue;
        }


    }//End Of Class
}
