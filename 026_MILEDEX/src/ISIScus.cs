/*
 * Declares a two-method contract for showing and activating a form, and an enumeration naming
 * forms.
 */
using System.Windows.Forms;

using FenmeLia;
using MILEDEX.UserGUI;

using StatusBar_FORSCUS;

internal interface IForscusForms {
      void OnShowForm();
      void ActivateForm();
}

/// <summary>
/// Values are implicit and count from 0 in order, so inserting a member renumbers the rest.
/// </summary>
public enum ForscusForms {
	FormActions,
	FormBatch,
	FormCassetteCode,
	FormChangeNeedle,
	FormControlSamples,
	FormDatabase,
	FormDateTime,
	FormEnterCatheter,
	FormEvents,
	FormForscusVials,
	FormGraphs,
	FormRennodexParameters,
	FormLogfile,
	FormMDPoints,
	FormPatient,
	FormPrinterMessages,
	FormQuestion,
	FormSelectAnalytes,
	FormSelectBottles,
	FormTransportMode,
}
