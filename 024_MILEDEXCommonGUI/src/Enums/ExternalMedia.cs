/*
 * External media kinds numbered implicitly from None = 0 in declaration order, so reordering
 * members shifts their numeric values.
 */
namespace MILEDEX.Common.GUI.Enums
{
    public enum ExternalMedia
    {
        None,
        SDCard,
        USBMemory,
        SDCardSave,
        USBMemorySave,
        NetworkStore,
        MediaNetworkStoreSave,
        NetworkStoreNotOnline
    }
}
