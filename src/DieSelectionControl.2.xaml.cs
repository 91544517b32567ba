using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using MultiDiePlugin.Common;

namespace MultiDiePlugin.Renlario
{
    public partial class DieSelectionControl : UserControl, IMultiDie
    {
        /// <summary>
        /// These must match the 515 by 500 size of multiDieContainer in the XAML. Scaling uses only
        /// WIDTH.
        /// </summary>
        private const double WIDTH = 515;
        private const double HEIGHT = 500;

        /// <summary>
        /// Defines how many dies will be in component
        /// </summary>
        public static readonly DependencyProperty DieCountProperty = DependencyProperty.RegisterAttached("DieCount", typeof(int), typeof(DieSelectionControl), new PropertyMetadata(7));

        /// <summary>
        /// Specifies the backgound for whole circle
        /// </summary>
        public static readonly DependencyProperty MultiDieBackgroundProperty = DependencyProperty.RegisterAttached("MultiDieBackground", typeof(Brush), typeof(DieSelectionControl), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Specifies the border color for whole circle
        /// </summary>
        public static readonly DependencyProperty MultiDieBorderColorProperty = DependencyProperty.RegisterAttached("MultiDieBorderColor", typeof(Brush), typeof(DieSelectionControl), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Defines the default color for each die. Only new dies will be colored. If already colored via upfile the dies' color won't change
        /// </summary>
        public static readonly DependencyProperty DieColorProperty = DependencyProperty.RegisterAttached("DieColor", typeof(Color), typeof(DieSelectionControl));


        public event DieClickedHandler DieClicked;
        public event DieDescriptionChangedHandler DieDescriptionChanged;

        /// <summary>
        /// Degrees added to every ring angle. It is 0 unless assigned.
        /// </summary>
        private double RotateAngle;
        private bool _useLabelForDescription;

        /// <summary>
        /// The amount of dies in this control
        /// </summary>
        public int DieCount
        {
            get
            {
                return (int)GetValue(DieCountProperty);
            }
            set
            {
                this.SetValue(DieCountProperty, value);
                UpdateDieLayout();
            }
        }

        /// <summary>
        /// Multidie background color
        /// </summary>
        public Brush MultiDieBackground
        {
            get
            {
                return (Brush)GetValue(MultiDieBackgroundProperty);
            }
            set
            {
                this.SetValue(MultiDieBackgroundProperty, value);
            }
        }

       
        /// <summary>
        /// Multidie border color
        /// </summary>
        public Brush MultiDieBorderColor
        {
            get
            {
                return (Brush)GetValue(MultiDieBorderColorProperty);
            }
            set
            {
                this.SetValue(MultiDieBorderColorProperty, value);
            }
        }

        /// <summary>
        /// Specifies the color for eac die
        /// </summary>
        public Color DieColor
        {
            get
            {
                return (Color)GetValue(DieColorProperty);
            }
            // Each die shows DieBackground only while it has no highlight, so dies coloured
            // through a legend key keep their legend colour.
            set
            {
                this.SetValue(DieColorProperty, value);
                //Set value to all dies within our keys
                for (int i = 1; i <= this.DieCount; i++)
                {
                    DieControl dieCtl = GetDieById(i);
                    if (dieCtl == null) continue;
                    //I don't want to kill key object assigned to dies so I will only change the manual attribute / not the whole dieColor dependency property
                    dieCtl.DieBackground = value;
                }
            }
        }

        /// <summary>
        /// Derived from the ButtonDiameter resource, which every die binds dynamically, so setting
        /// 60 makes all dies 120 wide. Ring positions are computed once in the constructor, so a
        /// later change resizes dies without moving them.
        /// </summary>
        public double DieRadius
        {
            get
            {
                return (double)Resources["ButtonDiameter"] / 2;
            }
            set
            {
                Resources["ButtonDiameter"] = value * 2;
            }
        }

        /// <summary>
        /// Accepts both a position and a die id: 3 and 103 both give die 3, and 205 gives die 5.
        /// Anything outside 1 to DieCount after the modulo returns null.
        /// </summary>
        public IDieUnit this[int dieNumber]
        {
            get
            {
                int id = dieNumber % 100;
                if (id < 1 || id > this.DieCount) return null;

                return GetDieById(id);
            }
        }

        /// <summary>
        /// Returns Die descriptions. Currently this function was used only in RENLARIO
        /// </summary>
        /// <returns></returns>
        public IDictionary<int, string> GetDiesDescriptions()
        {
            // Keys are positions 1 to DieCount that have a die, not the 101-based die ids.
            Dictionary<int, string> descr = new Dictionary<int, string>();
            for (int i = 1; i <= this.DieCount; i++)
            {
                DieControl dieCtrl = GetDieById(i);
                if (dieCtrl == null) continue;
                descr.Add(i, dieCtrl.Description);
            }
            return descr;
        }

        /// <summary>
        /// Depends on the XAML names bDie1 to bDie7. It returns null for any id without such a
        /// name.
        /// </summary>
        private DieControl GetDieById(int id)
        {
            return FindName("bDie" + id) as DieControl;
        }

        private void UpdateDieLayout()
        {
            //first let's remove all dies we loaded from browser
            dieContainer.Children.Clear();
        }

        /// <summary>
        /// Die Legend
        /// </summary>
        private Legend Legend { get; set; }

        public void AddLegendBunch(IDictionary<string, Color> legendBunch)
        {
            foreach (var i in legendBunch)
            {
                this.Legend.AddLegend(i.Key, i.Value);
            }
        }

        /// <summary>
        /// Add single legend. We are expected to provide color and description
        /// </summary>
        /// <param name="text"></param>
        /// <param name="color"></param>
        public void AddLegend(string text, Color color)
        {
            try
            {
                this.Legend.AddLegend(text, color);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DieSelectionControl()
        {
            // Set before InitializeComponent so the Path's bindings to MultiDieBackground and
            // MultiDieBorderColor resolve against this control.
            this.DataContext = this;
            InitializeComponent();

            // Runs with the default DieCount of 7, matching the seven dies declared in XAML.
            for (int i = 1; i <= this.DieCount; i++)
            {
                //The first one is positioned in XAML so let's do the layout only for other dies. However because of the brain-dead design we will have NAN as top and left for the first die 
                //(because of desing all other dies have top and left attributes)
                //this would mess all of our descendant bindings so we cannot set it to default 

                DieControl dieCtrl = GetDieById(i);
                // Die 1 is the centre die. Its XAML position 219,205 is the circle centre 274,260
                // minus the default die radius 55.
                if (i != 1)
                {
                    dieCtrl.SetValue(Canvas.TopProperty, this.GetYCoord(i));
                    dieCtrl.SetValue(Canvas.LeftProperty, this.GetXCoord(i));
                }


                //Say to the die what number is it
                dieCtrl.DieId = i + 100;
                // Ids run from 101 upward; the click event and GetInvalidDieIds use this range.
                dieCtrl.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Die_PreviewMouseLeftButtonDown);
                dieCtrl.DieColorKeyChanged += new DieColorKeyChangedHandler(this.DieColorKeyChanged);
                dieCtrl.DieDescriptionChanged += this.mDieDescriptionChanged;



            }

            // Legend is null until this line, so no legend lookup may happen inside the loop
            // above.
            this.Legend = new Common.Legend();

        }


        /// <summary>
        /// Simple method that will alow us to reset component. This is necessary for 2D importer component as 2D model has only single instance of component
        /// </summary>
        public void ResetToDefault()
        {
            // Counts are cleared first. When each die then sets its key to empty, the old key is
            // no longer found, so nothing is decremented.
            _usedColorKeys.Clear();
            for (int i = 1; i <= this.DieCount; i++)
            {
                DieControl dieCtrl = GetDieById(i);
                if (dieCtrl == null) continue;
                dieCtrl.ResetControl();
            }
        }


        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //keep our dies centered in the middle of this composite control
            this.AjustMultiDieSize(e.NewSize);
        }

        /// <summary>
        /// Recalculates the sice of die control
        /// </summary>
        /// <param name="newSize"></param>
        private void AjustMultiDieSize(Size newSize)
        {
            // The smaller side decides, so the circle always fits. For example, 300 by 400 gives a
            // factor of 300 / 515, about 0.58.
            double dim = Math.Min(newSize.Height, newSize.Width);

            double factor = dim / WIDTH;
            this.multiDieContainer.LayoutTransform = new System.Windows.Media.ScaleTransform(factor, factor);
        }

        /// <summary>
        /// _usedColorKeys counts how many dies use each key. A key is removed when its last die
        /// leaves it. Null and empty keys are never counted.
        /// </summary>
        private void DieColorKeyChanged(string oldKey, string newKey, DieControl dieCtrl)
        {
            //restart our counts
            if (oldKey != null && this._usedColorKeys.ContainsKey(oldKey))
            {
                if (this._usedColorKeys[oldKey] == 1) this._usedColorKeys.Remove(oldKey);
                else this._usedColorKeys[oldKey] -= 1;
            }

            if (newKey != null && this._usedColorKeys.ContainsKey(newKey))
                this._usedColorKeys[newKey] += 1;
            else if (newKey != null && newKey != string.Empty)
                this._usedColorKeys.Add(newKey, 1);


            //Determine highlight color
            if (newKey == null || newKey == string.Empty)
            {
                // Transparent makes the die fall back to its DieBackground.
                dieCtrl.HighlightColor = Colors.Transparent;
            }
            else
            {
                // Unknown keys get yellow. The colour is read only now, so later legend changes
                // don't recolour the die.
                //color key is already presented so we are going to use same colors
                dieCtrl.HighlightColor = this.Legend.LegendPair.ContainsKey(newKey)
                   ? this.Legend.LegendPair[newKey]
                   : Colors.Yellow;
            }
        }

        protected void OnDieClicked(DieEventArgs e)
        {
            if (DieClicked != null)
            {
                DieClicked(e);
            }
        }

        /// <summary>
        /// Preview events tunnel, so this runs before the die's text box handles the press. Presses
        /// on the text or labels are ignored.
        /// </summary>
        private void Die_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DieControl ctrl = sender as DieControl;

            if (ctrl != null)
            {
                if (e.OriginalSource is Ellipse) //THIS IS THE BEST WAY TO FIND OUT IF WE HAVE CLICKED ON SPECIFIC DIE DUE TO THE OUR CANVAS POSITIONING (Otherwise we will catch other events from other dies
                {
                    OnDieClicked(new DieEventArgs(ctrl.DieId, ctrl.Label));
                }
            }
        }
        // Action that is performed when textboxes (allowtextbind=true) are controls are changed via die controls
        private void mDieDescriptionChanged(string newText, IDieUnit dieCntrl)
        {
            if (DieDescriptionChanged != null)
            {
                DieDescriptionChanged(newText, dieCntrl);
            }
        }

        /// <summary>
        /// The outer dies share the ring, so each is 360 / (DieCount - 1) degrees apart: 60 degrees
        /// for 7 dies. The dies sit at radius 250 - 55 - 10 = 185. Die 2 is at -120 degrees, giving
        /// x = -92.5 - 55 + 274 = 126.5. Numbers run counterclockwise on screen.
        /// </summary>
        private double GetXCoord(int dieNumber)
        {
            // Adding 24 to Radius gives 274, the circle's X centre in XAML.
            return Math.Cos((-dieNumber * (360 / ((double)DieCount - 1)) + RotateAngle) / 180 * Math.PI) * (Radius - DieRadius - Border) - DieRadius + Radius + 24;
        }

        private double GetYCoord(int dieNumber)
        {
            // Adding 10 to Radius gives 260, the circle's Y centre. sin(-120°) puts die 2 at y =
            // -160.2 - 55 + 260 = 44.8.
            return Math.Sin((-dieNumber * (360 / ((double)DieCount - 1) ) + RotateAngle) / 180 * Math.PI) * (Radius - DieRadius - Border) - DieRadius + Radius + 10;
        }

        #region IMultiDie Implementation
        public FrameworkElement VisualElement
        {
            get { return this; }
        }

        /// <summary>
        /// With 7 dies only 101 to 107 are valid, so 3 and 108 are both returned. A null list
        /// throws from Where.
        /// </summary>
        public IList<int> GetInvalidDieIds(IList<int> ids)
        {
            return ids.Where(delegate(int id)
            {
                return id < 101 || id > 100 + this.DieCount;
            }).ToList();
        }
        #endregion

        public bool UseLabelForDescription
        {
            get
            {
                return this._useLabelForDescription;
            }
            set
            {
                this._useLabelForDescription = value;
                // Pushed to every die so they all switch between text box and bordered label
                // together.
                for (int i = 1; i <= this.DieCount; i++)
                {
                    DieControl dieCtrl = GetDieById(i);
                    if (dieCtrl == null) continue;
                    dieCtrl.UseLabelForDescription = value;
                }
            }
        }

        /// <summary>
        /// These must match the ellipse's RadiusX of 250 and its StrokeThickness of 10 in the XAML.
        /// </summary>
        private int Radius = 250;
        private int Border = 10;
        private Dictionary<string, int> _usedColorKeys = new Dictionary<string, int>();
    }
}
