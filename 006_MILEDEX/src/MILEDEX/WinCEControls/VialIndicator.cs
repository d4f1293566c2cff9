using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
  /// <summary>
  /// Panel that shows one vial's status image, centred, and raises MyClick when the image is
  /// tapped.
  /// </summary>
  public class VialIndicator:Panel
  {
    // This is an event that any object can subscribe to. It helps
    // to nofify other objects when the user has clicked on the object.
    public event EventHandler MyClick;

    // Silent if no key sound shall be played.
    bool _silent = true;
    public bool Silent
    {
      get { return _silent; }
      set { _silent = value; }
    }
    // An Image Control.
    PictureBox pictureBox;
    // The Date and Time associated with the Vial.
    DateTime _VialDateTime = new DateTime(2007, 1, 1);
    // The unique ID of the vial.
    string _vialID = "";
    private bool _batchVial;
    public bool BatchVial
    {
      set
      {
        if(value != _batchVial)
        {
          _batchVial = value;
          this.Invalidate();
        }
      }
      get { return _batchVial; }
    }
    private bool _isAvailable;
    public bool IsAvailable
    {
      set {_isAvailable = value;}
      get { return _isAvailable;}
    }
    public DateTime VialDateTime
    {
      set { _VialDateTime = value; }
      get { return _VialDateTime; }
    }
    public string VialID
    {
      set { _vialID = value; }
      get { return _vialID; }
    }
    private VialTypeEnum _microVialType;
    public VialTypeEnum MicroVialType
    {
      set 
      {
        if(_microVialType != value)
        {
          _microVialType = value;
          // Assigning Status to itself picks the image again for the new vial type.
          Status = Status;
        }
      }
      get
      { return _microVialType; }
    }
    int _VialNr;
    public int VialNr
    {
      get { return _VialNr; }
      set { _VialNr = value; }
    }
    private Color _patientColor = Color.FromArgb(
					    152, 192, 224);
    public Color PatientColor
    {
      set
      { 
        _patientColor = value;
        // No patient colour, or a batch vial, takes the parent's back colour, or LightBlue when
        // there is no parent yet.
        if(_patientColor == PatientColors.None || BatchVial == true)
        {
          if(this.Parent != null)
          {
            this.BackColor = this.Parent.BackColor;
          }
          else
          {
            this.BackColor = Color.LightBlue;
          }
        }
        else
        {
          this.BackColor = value;
        }
        this.Invalidate();
      }
      get
      { return _patientColor; }
    }
    int _patientPosition;
    public int PatientPosition
    {
      set
      { 
        _patientPosition = value;
        PatientColor = PatientColors.GetPatientColor(_patientPosition);
      }
      get
      { return _patientPosition; }
    }
    bool _framed = true;
    bool _dimmed;
    ImageList _imageList;
    /// <summary>
    /// Changes only the date and keeps the time of day. DateTime.Parse throws on text it cannot
    /// read.
    /// </summary>
    public void SetDate(string aDate)
    {
      _VialDateTime = DateTime.Parse(aDate).Add(_VialDateTime.TimeOfDay);
    }
    /// <summary>
    /// Changes only the time of day and keeps the date.
    /// </summary>
    public void SetTime(string aTime)
    {
      _VialDateTime = _VialDateTime.Date.Add(DateTime.Parse(aTime).TimeOfDay);
    }
    /// <summary>
    /// Editable is stored only as the fore colour: red means editable, so setting ForeColor
    /// elsewhere changes it too.
    /// </summary>
    public bool Editable
    {
      get { return (ForeColor == Color.Red); }
      set
      {
        if(value)
        {
          ForeColor = Color.Red;
        }
        else
        {
          ForeColor = Color.Black;
        }
      }
    }
    public override string ToString()
    {
      return (Text + " " + VialDateTime.ToString());
    }

    public VialIndicator()
    {
      // Create the picture Box.
      pictureBox = new PictureBox();

      // Set the size of the picturebox.
      pictureBox.Size = new Size(
        this.Size.Width-2, 
        this.Size.Height-2);

      // Set the location .
      pictureBox.Location = new Point(1, 1);

      // Add the picture box to the controls collection.
      this.Controls.Add(pictureBox);

      // Add the event handler for the pictureBox to navigate the control when 
      // the pictureBox is clicked.
      pictureBox.Click+=new EventHandler(pictureBox_Click);
    }
    public bool Framed
    {
      get { return _framed; }
      set { _framed = value; }
    }
    public bool Dimmed
    {
      get { return _dimmed; }
      set { _dimmed = value; }
    }

    // ImageList, which holds the Images to display.
    public ImageList imageList
    {
      set 
      {
        _imageList = value;
        // The picture box takes the size of the first image; all images are assumed to share that
        // size.
        if(_imageList!= null && _imageList.Images.Count > 0)
        {
          // Set the height and width of the pictureBox to the height and width
          // of the ImageList images.
          pictureBox.Height = _imageList.Images[0].Height;
          pictureBox.Width = _imageList.Images[0].Width;

          // Centre the pictureBox in the control.
          pictureBox.Left = (this.Width-pictureBox.Width)/2;
          pictureBox.Top = (this.Height-pictureBox.Height)/2;
        }
      }
      get 
      { return _imageList;}
    }

    // OnResizing the user control, pictureBox need to be centralised in the 
    // control.
    protected override void OnResize(EventArgs e)
    {
      base.OnResize (e);

      // Centre the pictureBox in the control.
      pictureBox.Left = (this.Width-pictureBox.Width)/2;
      pictureBox.Top = (this.Height-pictureBox.Height)/2;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // The frame is drawn before the base paint. A batch vial gets a second rectangle one pixel
      // inside the first.
      if(_framed)
      {
        Color penColor;
        if(_dimmed)
        {
          penColor = Color.LightGray;
        }
        else
        {
          penColor = Color.Black;
        }
        e.Graphics.DrawRectangle(
          new Pen(penColor), 0, 0,this.Size.Width-1,this.Size.Height-1);
        if(_batchVial)
        {
          e.Graphics.DrawRectangle(
            new Pen(penColor), 1, 1,this.Size.Width-3,this.Size.Height-3);
        }
      }
      base.OnPaint (e);
    }

    private VialStatusEnum _status;
    public VialStatusEnum Status
    {
      set 
      {
        int selected = -1;
        _status = value;
        // Image index is 1 to 3 for microvials, 4 to 6 for Chromacol and 7 to 9 for ETH, in the
        // order Vial, Ready, NotAvailable. Index 0 is never chosen.
        switch(_status)
        {
          case VialStatusEnum.Vial:
            switch(MicroVialType)
            {
              case VialTypeEnum.Microvial:
                selected = 1;
                break;
              case VialTypeEnum.Chromacol:
                selected = 4;
                break;
              case VialTypeEnum.ETH:
                selected = 7;
                break;
            }
            break;
          case VialStatusEnum.Ready:
            switch(MicroVialType)
            {
              case VialTypeEnum.Microvial:
                selected = 2;
                break;
              case VialTypeEnum.Chromacol:
                selected = 5;
                break;
              case VialTypeEnum.ETH:
                selected = 8;
                break;
            }
            break;
          case VialStatusEnum.NotAvailable:
            switch(MicroVialType)
            {
              case VialTypeEnum.Microvial:
                selected = 3;
                break;
              case VialTypeEnum.Chromacol:
                selected = 6;
                break;
              case VialTypeEnum.ETH:
                selected = 9;
                break;
            }
            break;
        }

        // With no matching index, or an index past the end of the list, the image is left as it
        // was unless it is cleared here.
        if(selected < 0)
        {
          pictureBox.Image = null;
        }
        if(_imageList == null)
        {
          pictureBox.Image = null;
        }
        else if(selected >= 0 && _imageList.Images.Count > selected)
        {
          pictureBox.Image = _imageList.Images[selected];

          // Centre the image in the control.
          pictureBox.Left = (this.Width-pictureBox.Image.Width)/2;
          pictureBox.Top = (this.Height-pictureBox.Image.Height)/2;
        }
        this.Invalidate();
      }
      get
      { return _status; }
    }

    /// <summary>
    /// Only taps on the picture box raise MyClick, and the click sound plays only when Silent is
    /// off.
    /// </summary>
    private void pictureBox_Click(object sender, EventArgs e)
    {

      if (!Silent)
      {
        // Perform the key click sound.
        Sound.PlayClick();
      }
      
      // If this is not null
      if (MyClick != null)
      {
        // Notify all the object who are subscribing to this event.
        MyClick(this, e);
      }
    }
  }
}
