/*
 * Provides a small owner-drawn push button and the XML form of the application's settings.
 * CustPBtn keeps a pressed flag that mouse down sets and mouse up clears, each followed by
 * Invalidate, and OnPaint reads that flag to draw a flat or sunken face in an off-screen bitmap.
 * AppSet and CallBtn are classes of public fields that XmlSerializer turns into elements, and
 * AppSer converts an AppSet to a UTF-8 XML string and back.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using Microsoft.WindowsMobile.PocketOutlook;
using System.IO;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN {
  #region button control

  /// <summary>
  /// Number and Title are only carried for callers, and painting ignores them. New buttons start at
  /// 21 by 21 pixels.
  /// </summary>
  internal class CustPBtn : Control
  {
    public string Number;
    public string Title;
    private Image image;
    private bool stretch;
    private bool bPushed;  // local data

    public Image Image
    {
      get
      {
        return image;
      }
      set
      {
        image = value;
        Invalidate();
      }
    }

    public bool Stretch
    {
      get
      {
        return stretch;
      }
      set
      {
        stretch = value;
      }
    }

    public CustPBtn()
    {
      bPushed = false;
      this.Size = new Size(21, 21);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g;
      Rectangle r;
      Brush backBrush;
      Bitmap bm;
      int xMargin;
      int yMargin;
      System.Drawing.Imaging.ImageAttributes imgAttrs;
      Rectangle rect;


      Size sz = ClientSize;
      bm = new System.Drawing.Bitmap(sz.Width, ClientSize.Height);
      g = Graphics.FromImage(bm);
      g.Clear(BackColor);

      // The unpressed fill uses the button's BackColor, which the forms set to the parent's colour
      // so the button blends into the form. A button just taken off its panel by its own click
      // still gets one paint, with no Parent.
      if (!bPushed)
        backBrush = new SolidBrush(BackColor);
      else
        backBrush = new SolidBrush(Color.LightGray);

      g.FillRectangle(backBrush, this.ClientRectangle);

      if (image != null)
      {
        // The integer margins centre the image. A 21 by 21 button with a 16 by 16 image gives (21
        // - 16) / 2 = 2, so the image is drawn at 2,2. An image larger than the button gives a
        // negative margin and is clipped.
        xMargin = (Width - image.Width) / 2;
        yMargin = (Height - image.Height) / 2;

        if (!bPushed)
        {
          if (!stretch)
            r = new Rectangle(xMargin, yMargin, image.Width, image.Height);
          else
            r = new Rectangle(0, 0, Width, Height);
        }
        else
        {
          // When pressed, the image moves one pixel right and down. In stretch mode the full-size
          // rectangle that starts at 1,1 loses its last row and column.
          if (!stretch)
            r = new Rectangle(xMargin + 1, yMargin + 1, image.Width, image.Height);
          else
            r = new Rectangle(1, 1, Width, Height);
        }

        imgAttrs = new System.Drawing.Imaging.ImageAttributes();
        // Both colour-key bounds are the image's top-left pixel, so every pixel of exactly that
        // colour stays transparent and the fill shows through.
        imgAttrs.SetColorKey(BackgroundImageColor(image), BackgroundImageColor(image));

        g.DrawImage(
                image,
                r,
                0,
                0,
                image.Width,
                image.Height,
                GraphicsUnit.Pixel,
                imgAttrs);
        imgAttrs.Dispose();
      }

      if (bPushed)
      {
        rect = this.ClientRectangle;

        // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps the right
        // and bottom edges of the border inside the client area.
        rect.Width -= 1;
        rect.Height -= 1;

        g.DrawRectangle(Pens.Black, rect);
      }

      e.Graphics.DrawImage(bm, 0, 0);
      base.OnPaint(e);

      g.Dispose();
      backBrush.Dispose();
      bm.Dispose();
    }


    /// <summary>
    /// Left empty so that no background erase runs before OnPaint, which fills the whole face
    /// itself.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      return;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      this.bPushed = true;
      Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      this.bPushed = false;
      Invalidate();
    }

    /// <summary>
    /// Copies the whole image into a new bitmap on each call to read a single pixel, and releases
    /// the copy.
    /// </summary>
    private Color BackgroundImageColor(Image image)
    {
      Bitmap bitmap = new Bitmap(image);
      // Pixel (0,0) is taken as the background, so a picture whose corner colour also appears
      // inside it loses those pixels too.
      Color backColor = bitmap.GetPixel(0, 0);
      bitmap.Dispose();

      return backColor;
    }
  }
  #endregion

  #region set

  /// <summary>
  /// This is the root of the saved settings. XmlSerializer writes each public field as a child
  /// element and needs the public parameterless constructor to rebuild the object.
  /// </summary>
  public class AppSet
  {
    public RegApp regApp;
    public string dateInst;
    public string category;
    public CallBtn[] callBtns;
    public CallBtnSz callBtnSz;

    public AppSet()
    {
    }
  }

  public class CallBtn
  {
    public string Name;  // Title
    public string Type;
    public string Data;
    public string Number;

    public int ColorBack;
    public int ColorFore;

    public CallBtn()
    {
    }
  }
  #endregion

  #region Application serializer/deserializer

  /// <summary>
  /// Summary description for AppSerializer.
  /// </summary>
  public sealed class AppSer
  {
    private AppSer() { }

    /// <summary>
    /// 序列化对象为Xml字符串
    /// </summary>
    public static string SerializeObject(AppSet appSet)
    {
      XmlSerializer serializer;

      serializer = new XmlSerializer(typeof(AppSet));

      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      // Mapping an empty prefix to an empty namespace stops the serializer from adding its default
      // xsi and xsd declarations to the root.
      ns.Add("", "");

      MemoryStream memStream = new MemoryStream();
      XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);

      serializer.Serialize(xmlWriter, appSet, ns);

      // Flush moves the buffered output into the memory stream before ToArray copies all of it.
      xmlWriter.Flush();

      string xml = UTF8ByteArrayToString(memStream.ToArray());

      xmlWriter.Close();
      memStream.Close();

      return xml;
    }

    /// <summary>
    /// 将Xml字符串反序列化为对象
    /// </summary>
    /// <param name="strXML">Xml字符创</param>
    public static AppSet DeserializeObject(string strXML)
    {
      // The input must hold an AppSet root. XML that does not match makes Deserialize throw
      // InvalidOperationException, and a null string fails earlier, in GetBytes.
      XmlSerializer serializer;

      serializer = new XmlSerializer(typeof(AppSet));

      // The string is turned back into UTF-8 bytes and read from a stream.
      MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(strXML));

      AppSet appSet = (AppSet)serializer.Deserialize(memStream);

      memStream.Close();

      return appSet;
    }

    private static string UTF8ByteArrayToString(Byte[] bytes)
    {
      UTF8Encoding enc = new UTF8Encoding();
      return enc.GetString(bytes, 0, bytes.Length);
    }

    private static Byte[] StringToUTF8ByteArray(String strXML)
    {
      UTF8Encoding encoding = new UTF8Encoding();
      return encoding.GetBytes(strXML);
    }

  }
  #endregion
}
