/*
 * A StringWriter whose Encoding property reports the encoding passed in, instead of the UTF-16
 * that a plain StringWriter reports.
 */
using System.IO;
using System.Text;

namespace MILEDEX.CoreLibrary
{
    public class StringWriterWithEncoding : StringWriter
    {
        private Encoding encoding;

        public StringWriterWithEncoding(StringBuilder builder, Encoding encoding)
            : base(builder)
        {
            this.encoding = encoding;
        }

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        /// <summary>
        /// XmlTextWriter reads this property to name the encoding in the XML declaration it writes.
        /// </summary>
        public override Encoding Encoding
        {
            get { return encoding; }
        }
    }
}
