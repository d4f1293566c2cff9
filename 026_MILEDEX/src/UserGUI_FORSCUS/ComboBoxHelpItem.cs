/*
 * Combo box item that shows Text in the list and carries two help strings alongside.
 */
namespace UserGUI_FORSCUS
{
	/// <summary>
	/// Simple Helper Combobox item class
	/// </summary>
	class ComboBoxHelpItem
	{
		public string Text
		{
			get;
			set;
		}

		public string HelpText
		{
			get;
			set;
		}

		public string ExtraHelpText
		{
			get; 
			set; 
		}
		
		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// Without an extra text, ExtraHelpText repeats HelpText.
		/// </summary>
		public ComboBoxHelpItem(string aText, string aHelpText)
		{
			Text = aText;
			HelpText = aHelpText;
			ExtraHelpText = aHelpText;
		}

		public ComboBoxHelpItem(string aText, string aHelpText, string aExtraHelpText)
		{
			Text = aText;
			HelpText = aHelpText;
			ExtraHelpText = aExtraHelpText;
		}
	}
}
