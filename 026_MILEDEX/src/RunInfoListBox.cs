/*
 * Records one run-information message together with its message number and creation time. ToString
 * gives either the bare message or, when ExtendedInformation is set, the message prefixed with a
 * short date, a time formatted by MyCultureInfo.ShortTimeFormat and the number. InfoType,
 * IsRunInfo and AddToLogfile are only stored here.
 */
using MILEDEX.SeriesBase;
using System;
using System.Windows.Forms;

public class RunInfoListBox
{
    private bool _extendedInformation; // true, if the information should be displayed with date and time and number (number == MessageNr)
    /// <summary>
    /// The constructor overwrites this, so the timestamp shows when the object was created, not
    /// when it is displayed.
    /// </summary>
    private DateTime dt = DateTime.Now;
    public int MessageNr;

    /// <summary>
    /// Type for grouping
    /// </summary>
    private string _infoType = "";

    private bool _isRunInfo = true;
    private bool _AddToLogfile = true;

    private string _messageString = "";

    public RunInfoListBox(int aMessageNr, string infoType, bool isRunInfo, string messageString)
    {
        InfoType = infoType;
        IsRunInfo = isRunInfo;
        MessageString = messageString;
        MessageNr = aMessageNr;
        dt = DateTime.Now;
    }

    public bool ExtendedInformation
    {
        get => _extendedInformation;
        set => _extendedInformation = value;
    }

    public string InfoType
    {
        get => _infoType;
        set => _infoType = value;
    }

    public bool IsRunInfo
    {
        get => _isRunInfo;
        set => _isRunInfo = value;
    }
    public bool AddToLogfile
    {
        get => _AddToLogfile;
        set => _AddToLogfile = value;
    }
     
    public string MessageString
    {
        get => _messageString;
        set => _messageString = value;
    }

    /// <summary>
    /// For example, with ExtendedInformation true, MessageNr 12 and the message "Done", this gives
    /// "date time (12): Done". With IncludeNewline, "Done" moves to the next line. When
    /// ExtendedInformation is false, both the flag and the timestamp are ignored.
    /// </summary>
    public string ToString(bool IncludeNewline)
    {
        if (_extendedInformation)
        {
            if (IncludeNewline)
            {
                return dt.ToShortDateString() + " " + dt.ToString(MyCultureInfo.ShortTimeFormat) + " (" + MessageNr.ToString() + "): \n" + _messageString;

            }
            else
            {
                return dt.ToShortDateString() + " " + dt.ToString(MyCultureInfo.ShortTimeFormat) + " (" + MessageNr.ToString() + "): " + _messageString;

            }
        }
        return _messageString;
    }
    /// <summary>
    /// Always gives the single-line form, so the result never has the newline.
    /// </summary>
    public override string ToString()
    {
        return this.ToString(false);

    }
}
