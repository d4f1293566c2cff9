namespace MILEDEX.ViewLibrary.Delegates
{
    /// <summary>Receives one database table as XML while the database is transmitted.</summary>
    public delegate void OnTableXmlDataDelegate(byte[] xmlDoc, string tableName, string error);

    /// <summary>Reports the progress (percent) of a database transmission.</summary>
    public delegate void OnDbTransmitProgressDelegate(uint progress, string tableName);
}
