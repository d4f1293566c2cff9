/*
 * Edits decimal places for each analyte and catheter pair on the settings form. The
 * automatic-decimals checkbox and the decimal-places combo box write AutomaticDecimals and
 * Decimals into RennodexParameters.parameterCatheter for the selected pair, or pass the
 * all-catheters choice to SetDecimalPlacesForAllCatheters. Afterwards the example label and the
 * min/max fields are refreshed. Two enumerations with explicit values are declared here too.
 */
using MILEDEX.Common.GUI;
using System;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    public partial class FormRennodexParameters : FormWithTryAction, IForscusForms
    {
        #region GUI sequence

        public enum SettingsTabs
        {
            Scaling = 0,
            Units = 1,
            Catheters = 2,
            Printing = 3,
            Miscellaneous = 4,
            Network = 5,
            SDCard = 6,
            Analyses = 7,
            QA = 8
        }

        #endregion


        #region Mouse and key events

        #region Changing number in IntegerUpDown with up and down buttons

        private enum SipNumBox
        {
            YMax = 0,
            YMin = 1,
            NormalIntervalMax = 2,
            NormalIntervalMin = 3
        }

        #endregion


        #endregion


        #region ProgramFunctions

        /// <summary>
        /// Refreshes one entry. In automatic mode it shows lblAutomaticDecimalExample and leaves
        /// Decimals untouched. Otherwise the combo box index becomes the decimal count (index 2
        /// stores Decimals = 2) and lblDecimalExample is shown. With nothing selected in the combo
        /// box (index -1), neither label changes.
        /// </summary>
        private void SetDecimalPlaces(int analyteIndex, int catheterIndex)
        {
            // Returns quietly while the parameter table has not been created.
            if (RennodexParameters.parameterCatheter == null)
            {
                return;
            }
            if (RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].AutomaticDecimals)
            {
                lblDecimalExample.Visible = false;
                lblAutomaticDecimalExample.Visible = true;
                lblAutomaticDecimalExample.Text = GetFormattedExampleValue(analyteIndex, catheterIndex);
            }
            else
            {
                if (cboxDecimalPlaces.SelectedIndex >= 0)
                {
                    // Passing the index through ToString and int.Parse yields the same integer, so
                    // the stored count equals the position in the list.
                    RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].Decimals = int.Parse(cboxDecimalPlaces.SelectedIndex.ToString());
                    lblDecimalExample.Text = GetFormattedExampleValue(analyteIndex, catheterIndex);

                    lblAutomaticDecimalExample.Visible = false;
                    lblDecimalExample.Visible = true;
                }
            }
        }

        #endregion


        private void cboxDecimalPlaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The form is marked as changed on every selection change, even when no entry is
            // updated below.
            this.isReturnDirty = true;

            int selectedAnalyteIndex = this.comboBoxAnalytes.SelectedIndex;
            int selectedCatheterIndex = this.comboBoxCatheters.SelectedIndex;

            // With no analyte or catheter selected there is no entry to write, so only the min/max
            // fields are refreshed.
            if (selectedAnalyteIndex < 0 || selectedCatheterIndex < 0)
            {
                SetMinMaxFieldChanged();
                return;
            }

            // if the ALL column is selected
            if (selectedCatheterIndex == comboBoxCatheters.Items.Count - 1)
            {
                // The last catheter item stands for all catheters; for example, with five items,
                // index 4 updates every catheter instead of a single entry.
                this.SetDecimalPlacesForAllCatheters();
            }
            else
            {
                // The checkbox state is copied first because SetDecimalPlaces branches on
                // AutomaticDecimals.
                RennodexParameters.parameterCatheter[selectedAnalyteIndex, selectedCatheterIndex].AutomaticDecimals = this.checkboxAutomaticDecimals.Checked;
                SetDecimalPlaces(selectedAnalyteIndex, selectedCatheterIndex);
            }
            SetMinMaxFieldChanged();
        }

        private void checkboxAutomaticDecimals_CheckedChanged(object sender, EventArgs e)
        {
            this.isReturnDirty = true;
            // The decimal-places panel is offered only while automatic decimals are off.
            this.pnlDecimalPlaces.Visible = !this.checkboxAutomaticDecimals.Checked;

            int selectedAnalyteIndex = this.comboBoxAnalytes.SelectedIndex;
            int selectedCatheterIndex = this.comboBoxCatheters.SelectedIndex;

            if (selectedAnalyteIndex >= 0 && selectedCatheterIndex >= 0)
            {
                // if the ALL column is selected
                if (selectedCatheterIndex == comboBoxCatheters.Items.Count - 1)
                {
                    this.SetDecimalPlacesForAllCatheters();
                }
                else
                {
                    RennodexParameters.parameterCatheter[selectedAnalyteIndex, selectedCatheterIndex].AutomaticDecimals = this.checkboxAutomaticDecimals.Checked;
                    SetDecimalPlaces(selectedAnalyteIndex, selectedCatheterIndex);
                }
            }
            // Called whether or not an entry was updated above.
            SetMinMaxFieldChanged();
        }
    }
}
