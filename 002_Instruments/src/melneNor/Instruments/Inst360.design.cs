using System.ComponentModel;
using System.Drawing;

namespace melneNor.Instruments

{
    public partial class Inst360
    {
        /// <summary>
        /// Gets or sets the instrument color.
        /// </summary>
        [DescriptionAttribute("Gets or sets the instrument color.")]
        public Color XtraColor
        {
            get { return m_color; }
            // Every setter below sets m_resize and invalidates, because any of these values
            // changes the cached face and it must be rebuilt on the next paint.
            set 
            { 
                m_color = value; 
                m_resize = true; 
                Invalidate(); 
            }

        }

        /// <summary>
        /// Gets or sets the instrument needle color.
        /// </summary>
        [DescriptionAttribute("Gets or sets the instrument needle color.")]
        public Color XtraNeedleColor
        {
            get { return m_needle_color; }
            set
            {
                // The needle is not part of the cached face, yet this still forces a full rebuild.
                m_needle_color = value;
                m_resize = true;
                Invalidate();
            }

        }

        /// <summary>
        /// Gets or sets the instrument tick color.
        /// </summary>
        [DescriptionAttribute("Gets or sets the instrument tick color.")]
        public Color XtraTickColor
        {
            get { return m_tick_color; }
            set
            {
                m_tick_color = value;
                m_resize = true;
                Invalidate();
            }

        }


        /// <summary>
        /// Gets or sets the number of ticks shown.
        /// </summary>
        [DescriptionAttribute("Gets or sets the number of ticks shown.")]
        public int XtraNTicks
        {
            get { return m_nticks; }
            set { 
                // Zero ticks leaves the tick loop empty; one tick makes the value step divide by
                // zero.
                m_nticks = value; 
                m_resize = true; 
                Invalidate(); 
            }

        }

        /// <summary>
        /// Gets or sets the min. value.
        /// </summary>
        [DescriptionAttribute("Gets or sets the min. value.")]
        public float XtraMinValue
        {
            get { return m_min_value; }
            set { m_min_value = value; m_resize = true; Invalidate(); }

        }


        /// <summary>
        /// Gets or sets the default needle value.
        /// </summary>
        [DescriptionAttribute("Gets or sets the default needle value.")]
        public double XtraDefaultValue
        {
            get { return m_last_v; }
            // Moves the needle without MoveTo; the new position appears at the next paint.
            set { m_last_v = value; m_resize = true; Invalidate(); }

        }

        /// <summary>
        /// Gets or sets the max. value.
        /// </summary>
        [DescriptionAttribute("Gets or sets the max. value.")]
        public float XtraMaxValue
        {
            get { return m_max_value; }
            set { m_max_value = value; m_resize = true; Invalidate(); }

        }

        /// <summary>
        /// Gets or sets the min. input angle. [-180; 180] 0 deg ~ 12 o'clock.
        /// </summary>
        [DescriptionAttribute("Gets or sets the min. input angle. [-180; 180] 0 deg ~ 12 o'clock.")]
        public int XtraMinAngle
        {
            get { return m_min_angle; }
            // Only the difference from XtraMaxAngle sets the sweep; a difference of 360 or 0
            // counts as a whole circle.
            set { m_min_angle = value; m_resize = true; Invalidate(); }

        }

        /// <summary>
        /// Gets or sets the max. input angle. [-180; 180] 0 deg ~ 12 o'clock.
        /// </summary>
        [DescriptionAttribute("Gets or sets the max. input angle. [-180; 180] 0 deg ~ 12 o'clock.")]
        public int XtraMaxAngle
        {
            get { return m_max_angle; }
            set { m_max_angle = value; m_resize = true; Invalidate(); }

        }


        /// <summary>
        /// Gets or sets the layout; true for flat. false for convex.
        /// </summary>
        [DescriptionAttribute("Gets or sets the layout; true for flat. false for convex.")]
        public bool XtraFlatLayout
        {
            get { return m_flat_layout; }
            set { m_flat_layout = value; m_resize = true; Invalidate(); }

        }

        /// <summary>
        /// Gets or sets the number of small sub ticks between each main tick. Only shown if the istrument is big enough.
        /// </summary>
        [DescriptionAttribute("Gets or sets the number of small sub ticks between each main tick. Only shown if the istrument is big enough.")]
        public int XtraSubTicks
        {
            get { return m_nsubticks; }
            // Zero sub ticks draws none, since the inner loop runs only while j is below this
            // count.
            set { m_nsubticks = value; m_resize = true; Invalidate(); }

        }


        /// <summary>
        /// Gets or sets the instruments main title. Shown in the upper part of the instrument.
        /// </summary>
        [DescriptionAttribute("Gets or sets the instruments main title. Shown in the upper part of the instrument.")]
        public string XtraTitle
        {
            get { return m_title; }
            set { m_title = value; m_resize = true; Invalidate(); }

        }


        /// <summary>
        /// Gets or sets the instruments sub title. Shown in the lower part of the instrument.
        /// </summary>
        [DescriptionAttribute("Gets or sets the instruments sub title. Shown in the lower part of the instrument.")]
        public string XtraSubTitle
        {
            get { return m_subtitle; }
            set { m_subtitle = value; m_resize = true; Invalidate(); }

        }


        /// <summary>
        /// Gets or sets the tick font.
        /// </summary>
        [DescriptionAttribute("Gets or sets the tick font.")]
        public System.Drawing.Font XtraTickFont
        {
            get { return m_tickFont; }
            // The font object is kept as given, not copied, and is used again on every rebuild.
            set { m_tickFont = value; m_resize = true; Invalidate(); }

        }


        /// <summary>
        /// Gets or sets the title font.
        /// </summary>
        [DescriptionAttribute("Gets or sets the title font.")]
        public System.Drawing.Font XtraTitleFont
        {
            get { return m_titleFont; }
            set { m_titleFont = value; m_resize = true; Invalidate(); }

        }

        /// <summary>
        /// Gets or sets the sub title font.
        /// </summary>
        [DescriptionAttribute("Gets or sets the sub title font.")]
        public System.Drawing.Font XtraSubTitleFont
        {
            get { return m_subtitleFont; }
            set { m_subtitleFont = value; m_resize = true; Invalidate(); }

        }

        /// <summary>
        /// Gets or sets each ticks label. Note: Number of items in this string list must match the property XtraNTicks.
        /// </summary>
        [DescriptionAttribute("Gets or sets each ticks label. Note: Number of items in this string list must match the property XtraNTicks.")]
        public string[] XtraTickLabels
        {
            get { return m_ticklabels; }
            set 
            {
                // A null value is ignored, so an existing label list can't be cleared this way.
                if (value == null)
                    return;

                // An empty array passes the check and is stored, which makes every tick show its
                // numeric value.
                if ((value.Length != m_nticks) && value.Length > 0)
                {
                    // A length mismatch shows a message box and keeps the old labels; set
                    // XtraNTicks first when changing both.
                    System.Windows.Forms.MessageBox.Show("#items in string list must match XtraNTicks!");

                    return;
                }
                m_ticklabels = value;
                m_resize = true; 
                Invalidate(); 
            }

        }


    }
}
