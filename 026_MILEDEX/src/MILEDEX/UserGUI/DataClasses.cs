/*
 * Declares enumerations for the user interface: dialog forms, graph windows, a usage filter and
 * print sources. None sets explicit values, so each counts from 0 in declaration order.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using FenmeLia;
using UserGUI_FORSCUS;

namespace MILEDEX.UserGUI
{
	public enum DialogForm {
		DialogFormPatient,
		DialogFormActions,
		DialogFormGraphs, 
		DialogFormInitial,
		DialogFormRennodexParameters,
		DialogFormDatabase,
		DialogFormControlSamples,
		DialogFormForscusVials,
		DialogFormEvents,
		DialogFormBatchNew,
		DialogFormDateTime,
		DialogFormCassetteCode,
		DialogFormMDPoints,
		DialogFormLogfile,
		DialogFormChangeNeedle,
		DialogFormTransportMode,
		DialogFormPrint,
		DialogFormOverride,
		DialogFormStatusMessages,
	};

    internal enum GraphWindow
    {
              Graph1,
              Graph2,
              Graph3,
              /// <summary>
              /// AllGraphs comes after the three single graphs, so its value is 3.
              /// </summary>
              AllGraphs,
    }

    internal enum enumUsageFilter
    {
              ufDemo,
    }

    internal enum enumPrintSource
    {
              /// <summary>
              /// psNone is 0, so it is the default value of any enumPrintSource that is never
              /// assigned.
              /// </summary>
              psNone,
              psRennodexParameters,
              psAllPatientData,
              psPatientData,
              psControlSamples,
              psStatusMessages,
              psServiceLog,
    }

}
