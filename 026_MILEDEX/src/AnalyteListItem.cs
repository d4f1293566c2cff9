/// The class represents items in a list of available Analytes to choose from. 
/// It therefore holds both a StorageName for reference and a string to be displayed in list controls.
public class AnalyteListItem
{
    /// <summary>
    /// With a unit this gives "Glucose (mM)", without one just "Glucose". A null TranslatedUnit is
    /// not equal to "" and yields "Glucose ()".
    /// </summary>
    public override string ToString()
    {
        if (TranslatedUnit == "")
        {
            return ToStringName;
        }
        else
        {
            return ToStringName + " (" + TranslatedUnit + ")";
        }
    }
    /// <summary>
    /// Both units are left empty, so ToString shows the name alone.
    /// </summary>
    public AnalyteListItem(string storageName, string toStringName)
    {
        StorageName = storageName;
        ToStringName = toStringName;
        Unit = "";
        TranslatedUnit = "";
    }

    public AnalyteListItem(string storageName, string toStringName, string aUnit, string translatedUnit)
    {
        StorageName = storageName;
        ToStringName = toStringName;
        Unit = aUnit;
        TranslatedUnit = translatedUnit;
    }
    public string StorageName;
    public string ToStringName;
    public string Unit;
    public string TranslatedUnit;
}
