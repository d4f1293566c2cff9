/*
 * Pairs a unit key with its translated display text. ToString shows the translation, while
 * CompareTo sorts by the untranslated Unit.
 */
using System;

public class UnitListItem: IComparable<UnitListItem>
{
    public string Unit;
    public string TranslatedUnit;

    public UnitListItem(string theUnit, string translatedUnit)
    {
        Unit = theUnit;
        TranslatedUnit = translatedUnit;
    }    

    public override string ToString()
    {
        return TranslatedUnit;
    }

    public int CompareTo(UnitListItem uli)
    {
        return Unit.CompareTo(uli.Unit);
    }
}
