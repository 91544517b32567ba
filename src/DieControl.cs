/*
 * Renders one die as a WPF user control and reports changes to its colour key and description to
 * any subscriber. Its appearance comes from dependency properties that the XAML binds to, because
 * the constructor makes the control its own DataContext. The fill uses HighlightColor unless it is
 * Transparent, in which case it uses DieBackground; UpdateDieColor recomputes the fill whenever
 * either of them is set. ColorKey raises DieColorKeyChanged before it stores the new key, so a
 * parent can keep per-key counts and set the highlight, and ResetControl clears the key,
 * description and tooltip in one step.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MultiDiePlugin.Renlario
{
    /// <summary>
    /// Receives the key before and after a ColorKey assignment, plus the die that changed, so one
    /// handler can serve many dies.
    /// </summary>
    internal delegate void DieColorKeyChangedHandler(string oldKey, string newKey, DieControl dieCtrl);

    public partial class DieControl : UserControl, MultiDiePlugin.Common.IDieUnit
    {
        /// <summary>
        /// Fill brush the XAML paints the die with; UpdateDieColor replaces it whenever
        /// HighlightColor or DieBackground is set, so this default shows only until then.
        /// </summary>
        public static readonly DependencyProperty DieColorProperty =
            DependencyProperty.RegisterAttached("DieColor", typeof(Brush), typeof(DieControl),
                                                 new PropertyMetadata(new SolidColorBrush(
                                                     Color.FromArgb(0xFF, 0xD2, 0xD2, 0xD2))));

        public static readonly DependencyProperty DieLabelColorProperty =
            DependencyProperty.RegisterAttached("DieLabelColor", typeof(Brush), typeof(DieControl),
                                                 new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.RegisterAttached("Label", typeof(string), typeof(DieControl),
                                                new PropertyMetadata(""));

        public static readonly DependencyProperty DieDescriptionProperty =
            DependencyProperty.RegisterAttached("Description", typeof(string), typeof(DieControl),
                                                new PropertyMetadata(""));

        /// <summary>
        /// The default diameter and centre agree (110 and 55); only the DieDiameter setter keeps
        /// DieCenter at half the diameter afterwards.
        /// </summary>
        public static readonly DependencyProperty DieDiameterProperty =
            DependencyProperty.RegisterAttached("DieDiameter", typeof(double), typeof(DieControl),
                                                new PropertyMetadata((double)110));

        public static readonly DependencyProperty DieCenterProperty =
            DependencyProperty.RegisterAttached("DieCenter", typeof(double), typeof(DieControl),
                                                new PropertyMetadata((double)110 / 2));

        private const double diam = 110;

        private string _colorKey;
        /// <summary>
        /// Colors.Transparent here means "no highlight", so UpdateDieColor falls back to
        /// _dieBackground.
        /// </summary>
        private Color _highlightColor = Colors.Transparent;
        private Color _dieBackground = Colors.OldLace;

        private bool _userLabelForDescription;

        private string _labelPosition;

        internal event DieColorKeyChangedHandler DieColorKeyChanged;
        internal event MultiDiePlugin.Common.DieDescriptionChangedHandler DieDescriptionChanged;

        public Brush DieColor
        {
            get { return (Brush)GetValue(DieColorProperty); }
            set { SetValue(DieColorProperty, value); }
        }


        public Brush DieLabelColor
        {
            get { return (Brush)GetValue(DieLabelColorProperty); }
            set { SetValue(DieLabelColorProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set
            {
                SetValue(LabelProperty, value);
            }
        }

        public string Description
        {
            get { return (string)GetValue(DieDescriptionProperty); }
            set
            {
                SetValue(DieDescriptionProperty, value);
                // Mirrors the text into borderedLabel, which is shown instead of the description
                // container when UseLabelForDescription is true.
                borderedLabel.Text = value;
            }
        }

        public double DieDiameter
        {
            get { return (double)GetValue(DieDiameterProperty); }
            set
            {
                SetValue(DieDiameterProperty, value);
                // Keeps the centre at half the diameter, e.g. 80 gives 40; a value written
                // straight to DieDiameterProperty through SetValue does not pass through here.
                this.DieCenter = value / 2;
            }
        }

        public double DieCenter
        {
            get { return (double)GetValue(DieCenterProperty); }
            protected set { SetValue(DieCenterProperty, value); }
        }

        public int DieId { get; internal set; }

        public DieControl()
        {
            InitializeComponent();
            // Lets the XAML bindings resolve against this control's own properties, such as
            // DieColor and Label.
            this.DataContext = this;
            // Must run after InitializeComponent, because the setter touches named elements that
            // exist only once the XAML has loaded; the die starts with the description container
            // shown.
            UseLabelForDescription = false;
        }

        [System.ComponentModel.Description("Specifies color key with which tooth image is colored")]
        public String ColorKey
        {
           get { return _colorKey; }
            set
            {
                // The event fires before _colorKey is updated, so a handler that reads ColorKey
                // still sees the old key; both keys are also passed explicitly.
                this.OnDieColorKeyChanged(_colorKey, value);
                _colorKey = value;
                // Null and empty keys both clear tbKey and hide it; any other key is shown as text
                // on the die.
                if (!String.IsNullOrEmpty(_colorKey))
                {
                    this.tbKey.Text = _colorKey;
                    this.tbKey.Visibility = Visibility.Visible;
                }
                else
                {
                    this.tbKey.Text = "";
                    this.tbKey.Visibility = Visibility.Hidden;
                }
            }
        }

        public Color HighlightColor
        {
            get { return _highlightColor; }
            set
            {
                _highlightColor = value;
                UpdateDieColor();
            }
        }

        /// <summary>
        /// Example: a Yellow HighlightColor gives a yellow fill whatever DieBackground is, and
        /// setting HighlightColor back to Transparent restores the DieBackground fill.
        /// </summary>
        private void UpdateDieColor()
        {
            if (this.HighlightColor == Colors.Transparent)
            {
                this.DieColor = new SolidColorBrush(this.DieBackground);
                return;
            }

            this.DieColor = new SolidColorBrush(this.HighlightColor);
        }


        public Color DieBackground
        {
            get { return _dieBackground; }
            set
            {
                _dieBackground = value;
                UpdateDieColor();
            }
        }

        protected void OnDieColorKeyChanged(string oldKey, string newKey)
        {
            // This control never derives HighlightColor from the key itself; a subscriber has to
            // do that.
            if (this.DieColorKeyChanged != null)
            {
                DieColorKeyChanged(oldKey, newKey, this);
            }
        }

        internal void ResetControl()
        {
            // Going through the ColorKey setter raises DieColorKeyChanged with the old key and an
            // empty one, so a subscriber can lower its count and clear the highlight.
            ColorKey = "";
            // The handler is detached while Description is cleared so that a TextChanged on
            // tbDieDescription during the reset is not forwarded as DieDescriptionChanged; it is
            // reattached afterwards for user edits.
            tbDieDescription.TextChanged -= tbDieDescription_TextChanged;
            Description = "";
            tbDieDescription.TextChanged += tbDieDescription_TextChanged;
            base.ToolTip = null;
        }

        /// <summary>
        /// Forwards every edit of tbDieDescription, with its current text and this die, to
        /// DieDescriptionChanged subscribers.
        /// </summary>
        private void tbDieDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.DieDescriptionChanged != null)
                this.DieDescriptionChanged(tbDieDescription.Text, this);
        }

        /// <summary>
        /// Chooses which element shows the description: true shows borderedLabel (fed by the
        /// Description setter), false shows textBlockDescriptionContainer. The other element is
        /// Hidden, so it still keeps its layout space.
        /// </summary>
        public bool UseLabelForDescription
        {
            get
            {
                return _userLabelForDescription;
            }
            set
            {
                _userLabelForDescription = value;
                if (value)
                {
                    textBlockDescriptionContainer.Visibility = Visibility.Hidden;
                    borderedLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    textBlockDescriptionContainer.Visibility = Visibility.Visible;
                    borderedLabel.Visibility = Visibility.Hidden;
                }
            }
        }

        public String LabelPosition
        {
            get
            {
                return _labelPosition;
            }
            set
            {
                _labelPosition = value;
                // Set visible first so that switching from "hide" to any other value shows the
                // label again; an unrecognised value does only this and keeps the previous
                // alignment and margin.
                lblLabel.Visibility = Visibility.Visible;
                switch(value)
                {
                    case "hide":
                        lblLabel.Visibility = Visibility.Hidden;
                        break;
                    // Centre sets only the alignments, so a margin left by an earlier position
                    // stays in effect.
                    case "C":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Center;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Center;
                        break;
                    }
                    case "N":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Top;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Center;
                        // A negative margin pushes the label past the die's edge, here 20 units
                        // above it; the other compass cases do the same toward their own sides.
                        lblLabel.Margin = new Thickness(0, -20, 0, 0);
                        break;
                    }
                    case "S":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Bottom;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Center;
                        lblLabel.Margin = new Thickness(0, 0, 0, -30);
                        break;
                    }
                    case "E":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Center;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Right;
                        lblLabel.Margin = new Thickness(0, 0, -30, 0);
                        break;
                    }
                    case "W":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Center;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Left;
                        lblLabel.Margin = new Thickness(-30, 0, 0, 0);
                        break;
                    }
                    case "SE":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Bottom;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Right;
                        lblLabel.Margin = new Thickness(0, 0, -10, -40);
                        break;
                    }
                    case "SW":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Bottom;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Left;
                        lblLabel.Margin = new Thickness(-5, 0, 0, -40);
                        break;
                    }
                    case "NE":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Top;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Right;
                        lblLabel.Margin = new Thickness(0, -15, -5, 0);
                        break;
                    }
                    case "NW":
                    {
                        lblLabel.VerticalAlignment = VerticalAlignment.Top;
                        lblLabel.HorizontalAlignment = HorizontalAlignment.Left;
                        lblLabel.Margin = new Thickness(-5, -15, 0, 0);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Explicit interface member, so IDieUnit callers read and write the control's ordinary WPF
        /// tooltip, which ResetControl clears.
        /// </summary>
        object MultiDiePlugin.Common.IDieUnit.ToolTip
        {
            get { return base.ToolTip; }
            set { base.ToolTip = value; }
        }
    }
}
