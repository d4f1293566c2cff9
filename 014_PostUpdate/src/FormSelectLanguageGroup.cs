/*
 * Builds a borderless 800x600 form of check boxes in three columns, each headed by a bold group
 * box in row 0 with its languages listed below it. The boxes are public so the caller can read
 * them, and OK only hides the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PostUpdate {
  /// <summary>
  /// Asks which language group, and which of its languages, to install. Controller reads the
  /// check boxes after the form has hidden itself (OK).
  /// </summary>
  public class FormSelectLanguageGroup : Form {
    /// <summary>
    /// Public so the caller can read Checked once the form is hidden; none of the boxes depends on
    /// another here, so any mix can be checked.
    /// </summary>
    public CheckBox cbCentralEurope, cbCzech, cbDanish, cbDutch, cbFrench, cbGerman, cbItalian, cbSpanish,
      cbSwedish, cbTurkish, cbNorwegian, cbRussian;
    public CheckBox cbEasternEurope, cbRomanian, cbPortuguese, cbCroatian, cbHungarian, cbSlovenian, cbSerbian;
    public CheckBox cbAsia, cbArabic, cbChinese;
    private Button btnOK;

    public FormSelectLanguageGroup() {
      InitializeComponent();
    }

    /// <summary>
    /// Places a box by grid cell: x = 20 + column * 260, and y = 60 + row * 34, plus 10 for every
    /// row after the header. For example, Russian at column 0, row 11 lands at (20, 444), and
    /// Chinese at column 2, row 2 lands at (540, 138).
    /// </summary>
    private CheckBox Box(string text, int column, int row) {
      CheckBox cb = new CheckBox();
      cb.Text = text;
      // Row 0 is the group header, so it alone gets 14 pt bold; the language rows get 12 pt
      // regular.
      cb.Font = new Font("Tahoma", row == 0 ? 14F : 12F, row == 0 ? FontStyle.Bold : FontStyle.Regular);
      cb.Location = new Point(20 + column * 260, 60 + row * 34 + (row == 0 ? 0 : 10));
      cb.Size = new Size(250, 30);
      Controls.Add(cb);
      return cb;
    }

    private void InitializeComponent() {
      Label label = new Label();
      label.Text = "Select the language group and the languages to install";
      label.Font = new Font("Tahoma", 16F);
      label.Location = new Point(20, 15);
      label.Size = new Size(760, 35);
      Controls.Add(label);

      cbCentralEurope = Box("Central Europe", 0, 0);
      cbCzech = Box("Czech", 0, 1);
      cbDanish = Box("Danish", 0, 2);
      cbDutch = Box("Dutch", 0, 3);
      cbFrench = Box("French", 0, 4);
      cbGerman = Box("German", 0, 5);
      cbItalian = Box("Italian", 0, 6);
      cbSpanish = Box("Spanish", 0, 7);
      cbSwedish = Box("Swedish", 0, 8);
      cbTurkish = Box("Turkish", 0, 9);
      cbNorwegian = Box("Norwegian", 0, 10);
      cbRussian = Box("Russian", 0, 11);

      cbEasternEurope = Box("Eastern Europe", 1, 0);
      cbRomanian = Box("Romanian", 1, 1);
      cbPortuguese = Box("Portuguese", 1, 2);
      cbCroatian = Box("Croatian", 1, 3);
      cbHungarian = Box("Hungarian", 1, 4);
      cbSlovenian = Box("Slovenian", 1, 5);
      cbSerbian = Box("Serbian", 1, 6);

      cbAsia = Box("Asia", 2, 0);
      cbArabic = Box("Arabic", 2, 1);
      cbChinese = Box("Chinese", 2, 2);

      btnOK = new Button();
      btnOK.Text = "OK";
      btnOK.Font = new Font("Microsoft Sans Serif", 15.75F);
      btnOK.Location = new Point(580, 530);
      btnOK.Size = new Size(202, 48);
      btnOK.Click += new EventHandler(btnOK_Click);
      Controls.Add(btnOK);

      BackColor = Color.FromArgb(255, 255, 192);
      ClientSize = new Size(800, 600);
      ControlBox = false;
      FormBorderStyle = FormBorderStyle.None;
      Name = "FormSelectLanguageGroup";
      Text = "Languages";
    }

    // Controller waits while the form is visible; hiding it hands the choice on.
    private void btnOK_Click(object sender, EventArgs e) {
      Visible = false;
    }
  }
}
