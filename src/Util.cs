/*
 * Holds plain value types for a contact's name parts, its phone numbers and an incoming caller,
 * plus a lookup that turns small integer indexes into fixed System.Drawing colours. The structs
 * have no logic beyond a constructor that puts one given string into every field, and MyColor has
 * only static methods, so nothing here keeps state between calls.
 */
using System.Drawing;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN {
  #region Name, Phone, Call info struct

  public struct NaItems
  {
    public string First;
    public string Middle;
    public string Last;

    /// <summary>
    /// Puts the single argument into all three parts; a NaItems made with new NaItems() or default
    /// leaves each field null instead.
    /// </summary>
    public NaItems(string empty)
    {
      this.First = empty;
      this.Last = empty;
      this.Middle = empty;
    }
  }

  public struct PhItems
  {
    public string Work;
    public string Mobile;
    public string Home;
    public string FaxWork;

    /// <summary>
    /// Every one of the four numbers gets the argument, so callers start from a known value rather
    /// than null.
    /// </summary>
    public PhItems(string empty)
    {
      this.Work = empty;
      this.Mobile = empty;
      this.Home = empty;
      this.FaxWork = empty;
    }
  }

  public struct IncomCaller
  {
    public string Name;
    public string Number;

    public IncomCaller(string empty)
    {
      this.Name = empty;
      this.Number = empty;
    }
  }
  #endregion

  public struct MyColor
  {
    /// <summary>
    /// Maps indexes 0 to 49 one to one onto fifty named colours; for example, 3 gives Chocolate.
    /// Any other value, negative or 50 and above, reaches the final return.
    /// </summary>
    public static Color GetBackColor(int index)
    {
      switch (index)
      {
        case 0: return Color.Black;
        case 1: return Color.Brown;
        case 2: return Color.CadetBlue;
        case 3: return Color.Chocolate;
        case 4: return Color.Coral;
        case 5: return Color.Crimson;
        case 6: return Color.DarkCyan;
        case 7: return Color.DarkGreen;
        case 8: return Color.DarkKhaki;
        case 9: return Color.DarkOrange;
        case 10: return Color.DarkSeaGreen;
        case 11: return Color.DarkSlateBlue;
        case 12: return Color.DarkSlateGray;
        case 13: return Color.DeepPink;
        case 14: return Color.ForestGreen;
        case 15: return Color.Gainsboro;
        case 16: return Color.Gold;
        case 17: return Color.Goldenrod;
        case 18: return Color.Gray;
        case 19: return Color.Green;
        case 20: return Color.HotPink;
        case 21: return Color.Indigo;
        case 22: return Color.LightGreen;
        case 23: return Color.LightSeaGreen;
        case 24: return Color.Lime;
        case 25: return Color.Magenta;
        case 26: return Color.Maroon;
        case 27: return Color.MediumBlue;
        case 28: return Color.Navy;
        case 29: return Color.Olive;
        case 30: return Color.Orange;
        case 31: return Color.OrangeRed;
        case 32: return Color.PaleVioletRed;
        case 33: return Color.Plum;
        case 34: return Color.Purple;
        case 35: return Color.Red;
        case 36: return Color.RoyalBlue;
        case 37: return Color.Salmon;
        case 38: return Color.SeaGreen;
        case 39: return Color.Sienna;
        case 40: return Color.Silver;
        case 41: return Color.SkyBlue;
        case 42: return Color.SlateBlue;
        case 43: return Color.SteelBlue;
        case 44: return Color.Tan;
        case 45: return Color.Teal;
        case 46: return Color.Tomato;
        case 47: return Color.Violet;
        case 48: return Color.Yellow;
        case 49: return Color.YellowGreen;
      }
      // The fallback is SkyBlue, the same colour as index 41, so from the result alone an
      // out-of-range index cannot be told apart from 41.
      return Color.SkyBlue;
    }

    /// <summary>
    /// There are only six foreground choices, 0 Black through 5 Yellow; for example, 4 gives White.
    /// Every other index returns Black, the same as index 0.
    /// </summary>
    public static Color GetForeColor(int index)
    {
      switch (index)
      {
        case 0: return Color.Black;
        case 1: return Color.Blue;
        case 2: return Color.Green;
        case 3: return Color.Red;
        case 4: return Color.White;
        case 5: return Color.Yellow;
      }
      return Color.Black;
    }
  }
}
