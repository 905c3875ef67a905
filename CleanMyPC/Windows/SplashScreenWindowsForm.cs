using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using CleanMyPC.Common;
using CleanMyPC.Converters;
using System.Text.RegularExpressions;
using CleanMyPC.Properties;

namespace CleanMyPC.Windows
{
  public class SplashScreenWindowsForm : Form
  {
    /// <summary>
    /// Holds the negated client coordinates of the last mouse-down, so adding it to the cursor's
    /// screen position gives the form's new top-left corner.
    /// </summary>
    public Point mouse_offset;

    #region Load and close Form

    public SplashScreenWindowsForm()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Fires about every 10 ms and raises opacity from 0.0 by 0.05 each time, so the fade takes
    /// about twenty ticks. Once it reaches 0.95 the opacity is snapped to 1.0 and the timer stops,
    /// which ends the fade.
    /// </summary>
    private void timerSplashScreen_Tick(object sender, EventArgs e)
    {
      this.Opacity += 0.05;

      if (this.Opacity >= 0.95)
      {
        this.Opacity = 1.0;
        this.timerSplashScreen.Enabled = false;
      }
    }

    private void pictureBoxMinimize_Click(object sender, EventArgs e)
    {
      this.WindowState = FormWindowState.Minimized;
    }

    private void pictureBoxClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Example: a press at client (40, 30) stores (-40, -30). With the cursor later at screen (540,
    /// 330), the form moves to (500, 300), so the grabbed point stays under the cursor.
    /// </summary>
    private void SplashScreenWindowsForm_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        Point p = MousePosition;
        p.Offset(this.mouse_offset.X, this.mouse_offset.Y);
        this.Location = p;
      }
    }

    /// <summary>
    /// Rebuilds the window Region on each paint from four arcs of 10-pixel diameter joined by
    /// straight edges, so the corners follow the current Width and Height.
    /// </summary>
    private void SplashScreenWindowsForm_Paint(object sender, PaintEventArgs e)
    {
      //Create Rounded corners

      var graphicPath = new GraphicsPath();

      graphicPath.StartFigure();
      graphicPath.AddArc(new Rectangle(0, 0, 10, 10), 180, 90);
      graphicPath.AddLine(10, 0, Width - 10, 0);
      graphicPath.AddArc(new Rectangle(Width - 10, 0, 10, 10), -90, 90);
      graphicPath.AddLine(Width, 10, Width, Height - 10);
      graphicPath.AddArc(new Rectangle(Width - 10, Height - 10, 10, 10), 0, 90);
      graphicPath.AddLine(Width - 10, Height, 10, Height);
      graphicPath.AddArc(new Rectangle(0, Height - 10, 10, 10), 90, 90);
      graphicPath.CloseFigure();

      Region = new Region(graphicPath);

      var transparantSolidBrush = new SolidBrush(Color.Transparent);
      var transparantPen = new Pen(transparantSolidBrush, 4);

      e.Graphics.DrawPath(transparantPen, graphicPath);

      transparantPen.Dispose();
      graphicPath.Dispose();
    }

    private void SplashScreenWindowsForm_MouseDown(object sender, MouseEventArgs e)
    {
      this.mouse_offset = new Point(-e.X, -e.Y);
    }

    #endregion

    /// <summary>
    /// Fills the labels from obj. If obj is not a Locale, locale becomes null and the first
    /// dereference throws, and the outer catch stops the rest.
    /// </summary>
    internal void ShowLoadedData(object obj)
    {
      try
      {
        var converter = new DateTimeToFrendlyStringConverter();
        this.locale = obj as Locale;
        try
        {
          this.labelCopyright.Text = App.Copyright + this.locale.Copyright;
          this.labelCopyright.Top = Convert.ToInt32((ClientSize.Height - this.labelCopyright.Height) / 1.02);
          this.labelCopyright.Left = Convert.ToInt32((ClientSize.Width - this.labelCopyright.Width) / 1.3);
        }
        catch (Exception)
        {
        }
        this.labelVersion.Text = string.Format("{0} - {1}", this.locale.Version, UserSettings.Current.Version);
        this.labelUpdate.Text = string.Format("{0} - {1}", this.locale.LastUpdated, converter.Convert(UserSettings.Current.LastUpdatedDate, null, null, null));
        bool activated = ActivationApp.IsActivatedContainer.IsActivated;
        this.labelRegisteredVersion.Text = activated ? locale.RegisteredVersion : locale.UnregisteredVersion;
      }
      catch (Exception)
      {
      }
    }

    private static string GetAppCopyright()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      var appVersion = FileVersionInfo.GetVersionInfo(assembly.Location);

      try
      {
        var pattern = "(?<=^©\\s*\\d{4}\\s*-)\\s*(\\d{4})";
        var matchCopyright = Regex.Match(appVersion.LegalCopyright, pattern);
        return matchCopyright.Success ? matchCopyright.Value : appVersion.LegalCopyright;
      }
      catch (Exception)
      {
      }

      return appVersion.LegalCopyright;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashScreenWindowsForm));
      this.labelRegisteredVersion = new Label();
      this.labelUpdate = new Label();
      this.labelVersion = new Label();
      this.labelCopyright = new Label();
      this.pictureBoxMinimize = new PictureBox();
      this.pictureBoxClose = new PictureBox();
      this.timerSplashScreen = new Timer(this.components);
      ((ISupportInitialize)(this.pictureBoxMinimize)).BeginInit();
      ((ISupportInitialize)(this.pictureBoxClose)).BeginInit();
      this.SuspendLayout();
      // 
      // labelRegisteredVersion
      // 
      this.labelRegisteredVersion.AutoSize = true;
      this.labelRegisteredVersion.BackColor = Color.Transparent;
      this.labelRegisteredVersion.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
      this.labelRegisteredVersion.ForeColor = Color.FromArgb(144, 144, 144);
      this.labelRegisteredVersion.Location = new Point(232, 280);
      this.labelRegisteredVersion.Name = "labelRegisteredVersion";
      this.labelRegisteredVersion.Size = new Size(0, 13);
      this.labelRegisteredVersion.TabIndex = 7;
      // 
      // labelUpdate
      // 
      this.labelUpdate.AutoSize = true;
      this.labelUpdate.BackColor = Color.Transparent;
      this.labelUpdate.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
      this.labelUpdate.ForeColor = Color.FromArgb(144, 144, 144);
      this.labelUpdate.Location = new Point(232, 267);
      this.labelUpdate.Name = "labelUpdate";
      this.labelUpdate.Size = new Size(0, 13);
      this.labelUpdate.TabIndex = 6;
      // 
      // labelVersion
      // 
      this.labelVersion.AutoSize = true;
      this.labelVersion.BackColor = Color.Transparent;
      this.labelVersion.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
      this.labelVersion.ForeColor = Color.FromArgb(144, 144, 144);
      this.labelVersion.Location = new Point(232, 255);
      this.labelVersion.Name = "labelVersion";
      this.labelVersion.Size = new Size(0, 13);
      this.labelVersion.TabIndex = 5;
      // 
      // labelCopyright
      // 
      this.labelCopyright.AutoSize = true;
      this.labelCopyright.BackColor = Color.Transparent;
      var copyrightFontSize = 10f;
      try
      {
        double scaleFactor = 1.0;
        using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
        {
          float dpiX = g.DpiX;
          scaleFactor = dpiX / 96;
        }
        copyrightFontSize = Convert.ToSingle(copyrightFontSize * scaleFactor);
      }
      catch (Exception)
      {
        //Ignore
      }
      finally
      {
        if (copyrightFontSize < 16)
          copyrightFontSize = 16;
      }


      this.labelCopyright.Font = new Font("Verdana", copyrightFontSize, FontStyle.Regular, GraphicsUnit.Pixel, 0);
      this.labelCopyright.ForeColor = Color.FromArgb(144, 144, 144);
      this.labelCopyright.Name = "labelCopyright";
      this.labelCopyright.TabIndex = 11;
      // 
      // pictureBoxMinimize
      // 
      this.pictureBoxMinimize.Cursor = Cursors.Hand;
      this.pictureBoxMinimize.Image = global::CleanMyPC.Properties.Resources.splash_minimize;
      this.pictureBoxMinimize.Location = new Point(452, 12);
      this.pictureBoxMinimize.Name = "pictureBoxMinimize";
      this.pictureBoxMinimize.Size = new Size(11, 11);
      this.pictureBoxMinimize.SizeMode = PictureBoxSizeMode.AutoSize;
      this.pictureBoxMinimize.TabIndex = 9;
      this.pictureBoxMinimize.TabStop = false;
      this.pictureBoxMinimize.Visible = false;
      // 
      // pictureBoxClose
      // 
      this.pictureBoxClose.Cursor = Cursors.Hand;
      this.pictureBoxClose.Image = global::CleanMyPC.Properties.Resources.splash_close;
      this.pictureBoxClose.Location = new Point(469, 12);
      this.pictureBoxClose.Name = "pictureBoxClose";
      this.pictureBoxClose.Size = new Size(11, 11);
      this.pictureBoxClose.SizeMode = PictureBoxSizeMode.AutoSize;
      this.pictureBoxClose.TabIndex = 10;
      this.pictureBoxClose.TabStop = false;
      this.pictureBoxClose.Visible = false;
      // 
      // timerSplashScreen
      // 
      this.timerSplashScreen.Enabled = true;
      this.timerSplashScreen.Interval = 10;
      this.timerSplashScreen.Tick += new EventHandler(this.timerSplashScreen_Tick);
      // 
      // SplashScreenWindowsForm
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackgroundImage = global::CleanMyPC.Properties.Resources.splash_back;
      this.BackgroundImageLayout = ImageLayout.Stretch;
      this.ClientSize = new Size(500, 335);
      this.Controls.Add(this.pictureBoxClose);
      this.Controls.Add(this.pictureBoxMinimize);
      this.Controls.Add(this.labelRegisteredVersion);
      this.Controls.Add(this.labelUpdate);
      this.Controls.Add(this.labelVersion);
      this.Controls.Add(this.labelCopyright);
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.None;
      this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
      this.Name = "SplashScreenWindowsForm";
      this.Opacity = 0.0;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "CleanMyPC";
      this.Paint += new PaintEventHandler(this.SplashScreenWindowsForm_Paint);
      this.MouseDown += new MouseEventHandler(this.SplashScreenWindowsForm_MouseDown);
      this.MouseMove += new MouseEventHandler(this.SplashScreenWindowsForm_MouseMove);
      ((ISupportInitialize)(this.pictureBoxMinimize)).EndInit();
      ((ISupportInitialize)(this.pictureBoxClose)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    /// <summary>
    /// Set by ShowLoadedData and read from there for every label text.
    /// </summary>
    private Locale locale;
    private Label labelRegisteredVersion;
    private Label labelUpdate;
    private Label labelVersion;
    private Label labelCopyright;
    private PictureBox pictureBoxMinimize;
    private PictureBox pictureBoxClose;
    private Timer timerSplashScreen;
    private IContainer components = null;
  }
}
