/*
 * Describes a web view: a layout kind, a URL, four margins, and frame and close-button flags. Each
 * property reads one short-named field, Layout casting its int. SetMargins is the only member here
 * that writes fields.
 */
using System;

namespace Soccer.Common {
  public class WebViewModel : BaseModel {
    public enum Layout {
      Default = 0,
      News = 1,
      Event = 2,
    }

    [Serializable]
    public class Param : BaseParam {
      /// <summary>
      /// The cast does not validate l, so a value other than 0 to 2 gives an unnamed Layout.
      /// </summary>
      public Layout Layout { get { return (Layout)this.l; } }
      public string Url { get { return this.u; } }
      public int MarginLeft { get { return this.ml; } }
      public int MarginRight { get { return this.mr; } }
      public int MarginBottom { get { return this.mb; } }
      public int MarginTop { get { return this.mt; } }
      public bool IsUseFrame { get { return this.iuf; } }
      public bool IsCloseButton { get { return this.icb; } }

      public int l; // Layout
      public string u; // Url
      public int ml; // MarginLeft
      public int mr; // MarginRight
      public int mb; // MarginBottom
      public int mt; // MarginTop
      public bool iuf; // IsUseFrame
      public bool icb; // IsCloseButton

      /// <summary>
      /// Parameters come in left, top, right, bottom order, unlike the field order; each is
      /// assigned to its matching field by name.
      /// </summary>
      public void SetMargins(int left, int top, int right, int bottom) {
        ml = left;
        mr = right;
        mb = bottom;
        mt = top;
      }
    }
  }
}
