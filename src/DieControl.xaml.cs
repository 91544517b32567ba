/*
 * A single round die as a WPF user control whose XAML binds to its own dependency properties for
 * fill, label colour, label text, description, diameter and centre. The fill brush is rebuilt from
 * two colours: HighlightColor wins unless it is Transparent, otherwise DieBackground is used.
 * Setting ColorKey first raises DieColorKeyChanged with the old and new keys, then stores the key
 * and shows or hides the key text; DieSelectionControl uses that event to count keys and pick the
 * highlight. User edits in the description textbox raise DieDescriptionChanged, while ResetControl
 * clears key, description and tooltip with that handler detached.
 */
using System.Windows;
using System.Windows.Media;
using MultiDiePlugin.Common;
using System.Windows.Controls;
using System.ComponentModel;
 
namespace MultiDiePlugin.Renlario
{
    /// <summary>
    /// Interaction logic for DieControl.xaml
    /// </summary>
    public partial class DieControl : UserControl, IDieUnit
    {
        /// <summary>
        /// Initial die size. Must be placed in code behind due to MS Expression graphical issue
        /// </summary>
        private const double diam = 110;


        /// <summary>
        /// The grey default brush stays until HighlightColor or DieBackground is first assigned,
        /// since only their setters call UpdateDieColor; the constructor does not, so a fresh die
        /// shows grey 210,210,210 rather than OldLace.
        /// </summary>
        public static readonly DependencyProperty DieColorProperty = DependencyProperty.RegisterAttached("DieColor", typeof(Brush), typeof(DieControl), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 210, 210, 210))));
        public static readonly DependencyProperty DieLabelColorProperty = DependencyProperty.RegisterAttached("DieLabelColor", typeof(Brush), typeof(DieControl), new PropertyMetadata(new SolidColorBrush(Colors.White)));
        public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(DieControl), new PropertyMetadata(""));
        public static readonly DependencyProperty DieDescriptionProperty = DependencyProperty.RegisterAttached("Description", typeof(string), typeof(DieControl), new PropertyMetadata(""));
        /// <summary>
        /// Diameter defaults to 110 and centre to 55. The two stay in step only through the
        /// DieDiameter CLR setter; a binding or a direct SetValue on DieDiameterProperty leaves
        /// DieCenter unchanged.
        /// </summary>
        public static readonly DependencyProperty DieDiameterProperty = DependencyProperty.RegisterAttached("DieDiameter", typeof(double), typeof(DieControl), new PropertyMetadata(diam));
        public static readonly DependencyProperty DieCenterProperty = DependencyProperty.RegisterAttached("DieCenter", typeof(double), typeof(DieControl), new PropertyMetadata(diam /2));

        /// <summary>
        /// Raised from the ColorKey setter before the new key is stored, so handlers see the key
        /// being replaced as oldKey.
        /// </summary>
        internal event DieColorKeyChangedHandler DieColorKeyChanged;
        /// <summary>
        /// Raised only from the textbox TextChanged handler, so programmatic description changes
        /// made inside ResetControl do not reach listeners.
        /// </summary>
        internal event DieDescriptionChangedHandler DieDescriptionChanged;

        public Brush DieColor
        {
            get
            {
                return (Brush)GetValue(DieColorProperty);
            }
            set
            {
                this.SetValue(DieColorProperty, value);
            }
        }

        public Brush DieLabelColor
        {
            get
            {
                return (Brush)GetValue(DieLabelColorProperty);
            }
            set
            {
                this.SetValue(DieLabelColorProperty, value);
            }
        }

        public string Label
        {
            get
            {
                return (string)GetValue(LabelProperty);
            }
            set
            {
                this.SetValue(LabelProperty, value);
            }
        }

        public string Description
        {
            get
            {
                return (string)GetValue(DieDescriptionProperty);
            }
            set
            {
                this.SetValue(DieDescriptionProperty, value);

                // The bordered label is filled here directly rather than by binding, so only
                // assignments through this setter update it; a SetValue on DieDescriptionProperty
                // changes the property but not borderedLabel.
                this.borderedLabel.Text = value;
            }
        }

        public double DieDiameter
        {
            get
            {
                return (double)GetValue(DieDiameterProperty);
            }
            set
            {
                this.SetValue(DieDiameterProperty, value);
                //when die diameter changes so do the centerpoint
                this.DieCenter = value / 2;
            }
        }

        public double DieCenter
        {
            get
            {
                return (double)GetValue(DieCenterProperty);
            }
            // Protected so outside code cannot break the half-diameter rule; the DieDiameter
            // setter is the normal way to change it.
            protected set
            {
                this.SetValue(DieCenterProperty, value);
            }
        }

        /// <summary>
        /// DieSelectionControl assigns position plus 100 here, so the die at position 3 has id 103.
        /// </summary>
        public int DieId
        {
            get;
            internal set;
        }

        private string _colorKey;
        [Description("Specifies color key with which tooth image is colored")]
        public string ColorKey
        {
            get
            {
                return this._colorKey;
            }
            set
            {

                // The event fires even when the new key equals the old one; DieSelectionControl
                // then decrements and re-increments that key, so its count ends where it started.
                this.OnDieColorKeyChanged(_colorKey, value);

                this._colorKey = value;

                //after changing key show the related text in our view
                if (!string.IsNullOrEmpty(_colorKey))
                {
                    this.tbKey.Text = _colorKey;
                    this.tbKey.Visibility = Visibility.Visible;
                }
                else
                {
                    this.tbKey.Text = "";
                    this.tbKey.Visibility = Visibility.Collapsed;
                }
            }
        }

        private Color _highlightColor = Colors.Transparent;
        public Color HighlightColor
        {
            get
            {
                return _highlightColor;
            }
            set
            {
                _highlightColor = value;
                UpdateDieColor();
            }
        }

        private void UpdateDieColor()
        {

            // Transparent acts as the "no highlight" marker, so a highlight of exactly
            // Colors.Transparent cannot be shown and falls back to DieBackground. Each call
            // creates a new brush and replaces DieColor as a whole.
            if (HighlightColor == Colors.Transparent)
            {
                this.DieColor = new System.Windows.Media.SolidColorBrush(DieBackground);
                return;
            }
            this.DieColor = new System.Windows.Media.SolidColorBrush(HighlightColor);
        }

        private Color _dieBackground = Colors.OldLace;
        public Color DieBackground
        {
            get
            {
                return this._dieBackground;
            }
            set
            {
                this._dieBackground = value;
                this.UpdateDieColor();
            }
        }

        /// <summary>
        /// Passing this lets one subscriber handle every die and tell them apart by the control
        /// argument.
        /// </summary>
        protected void OnDieColorKeyChanged(string oldKey, string newKey)
        {
            if (this.DieColorKeyChanged != null)
            {
                this.DieColorKeyChanged(oldKey, newKey, this);
            }
        }

        public DieControl()
        {
            InitializeComponent();

            // Makes the XAML bindings resolve against this control's own properties.
            this.DataContext = this;

            // Runs after InitializeComponent because the setter touches named elements. The result
            // shows the description textbox container and hides borderedLabel.
            this.UseLabelForDescription = false;
        }

        internal void ResetControl()
        {
            // Assigning through the property raises DieColorKeyChanged with the previous key, so a
            // subscriber such as DieSelectionControl drops its count for that key and clears the
            // highlight.
            this.ColorKey = "";
            //We conditionally subscribe to textchanged due to that we can bind same model to multiple die controls
            
            this.tbDieDescription.TextChanged -= this.tbDieDescription_TextChanged;
            // The handler is detached only around this assignment, so any TextChanged it triggers
            // is not reported as a user edit; reattaching right after restores reporting for later
            // typing.
            this.Description = "";
            this.tbDieDescription.TextChanged += this.tbDieDescription_TextChanged;

            //reset our tooltip
            this.ToolTip = null;
            
            
        }

        // This gets fired when user modifies the die description via textbox. Doesn't get fired when we change model
        private void tbDieDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DieDescriptionChanged != null)
            {
                // Sends the textbox's current text plus this die, so listeners need not look up
                // which die changed.
                DieDescriptionChanged(this.tbDieDescription.Text, this);
            }
        }

        private bool _useLabelForDescription;
        public bool UseLabelForDescription
        {
            get
            {
                return this._useLabelForDescription;
            }

            set
            {
                this._useLabelForDescription = value;

                // Exactly one of the two description views is visible at a time: the textbox
                // container when false, the bordered label when true.
                this.textBlockDescriptionContainer.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                this.borderedLabel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private string _labelPosition;
        public string LabelPosition
        {
            get
            {
                return this._labelPosition;
            }

            set
            {
                this._labelPosition = value;

                // Visibility is reset first so moving from "hide" to any code shows the label
                // again. Unknown codes change nothing else, keeping the previous alignment and
                // margin. "C" does not reset Margin, so after "N" then "C" the label stays centred
                // but keeps the -20 top margin.
                this.lblLabel.Visibility = Visibility.Visible;
                switch (value)
                {
                    case "hide":
                        {
                            this.lblLabel.Visibility = Visibility.Hidden;
                            break;
                        }
                    case "C":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Center;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Center;
                            break;
                        }
                    case "N":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Top;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Center;
                            // Negative margins push the label outside the die's bounds; for
                            // example, -20 on top lifts it 20 units above the top edge.
                            this.lblLabel.Margin = new Thickness(0, -20, 0, 0);
                            break;
                        }
                    case "S":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Bottom;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Center;
                            this.lblLabel.Margin = new Thickness(0, 0, 0, -30);
                            break;
                        }
                    case "E":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Center;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Right;
                            this.lblLabel.Margin = new Thickness(0, 0, -30, 0);
                            break;
                        }
                    case "W":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Center;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Left;
                            this.lblLabel.Margin = new Thickness(-30, 0, 0, 0);
                            break;
                        }
                    case "SE":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Bottom;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Right;
                            this.lblLabel.Margin = new Thickness(0, 0, -10, -40);
                            break;
                        }
                    case "SW":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Bottom;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Left;
                            this.lblLabel.Margin = new Thickness(-5, 0, 0, -40);
                            break;
                        }
                    case "NE":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Top;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Right;
                            this.lblLabel.Margin = new Thickness(0, -15, -5, 0);
                            break;
                        }
                    case "NW":
                        {
                            this.lblLabel.VerticalAlignment = VerticalAlignment.Top;
                            this.lblLabel.HorizontalAlignment = HorizontalAlignment.Left;
                            this.lblLabel.Margin = new Thickness(-5, -15, 0, 0);
                            break;
                        }
                }
            }
        }


        #region IDieUnit Implementation
        /// <summary>
        /// Lets callers holding only an IDieUnit read and set the same tooltip that ResetControl
        /// clears.
        /// </summary>
        object IDieUnit.ToolTip
        {
            get
            {
                return this.ToolTip;
            }
            set
            {
                this.ToolTip = value;
            }
        }
        #endregion

    }
}
