/*
 * Arranges a set of DieControl elements, named bDie1 to bDieN in the XAML, around a circle and
 * exposes them to the host through IMultiDie. The constructor places dies 2 to N, gives each a
 * DieId equal to its index plus 100, and subscribes to its click, colour-key and description
 * events. Colour keys are reference-counted in _usedColorKeys and mapped to highlight colours
 * through the Legend, with yellow for keys the legend lacks. Settings such as DieColor and
 * UseLabelForDescription are pushed to each die by looping over ids 1 to DieCount, and the whole
 * drawing is scaled to fit the control's size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MultiDiePlugin.Common;
using MultiDiePlugin.Renlario.Properties;

namespace MultiDiePlugin.Renlario
{
    public partial class DieSelectionControl : UserControl, MultiDiePlugin.Common.IMultiDie
    {
        double RotateAngle;
        /// <summary>
        /// Radius and Border feed GetXCoord and GetYCoord: dies orbit at Radius - DieRadius -
        /// Border from the centre of the circle.
        /// </summary>
        private int Radius = 250;
        private int Border = 10;

        /// <summary>
        /// Reference width for scaling: AjustMultiDieSize divides the smaller of the new width and
        /// height by this value.
        /// </summary>
        private const double WIDTH = 515;
        private const double HEIGHT = 500;

        public event DieClickedHandler DieClicked;

        public event MultiDiePlugin.Common.DieDescriptionChangedHandler DieDescriptionChanged;

        public static readonly DependencyProperty DieCountProperty =
           DependencyProperty.RegisterAttached("DieCount", typeof(int),
                                               typeof(DieSelectionControl),
                                                new PropertyMetadata(7));

        public int DieCount
        {
            get { return (int)GetValue(DieCountProperty); }
            set
            {
                SetValue(DieCountProperty, value);
                UpdateDieLayout();
            }
        }

        public static readonly DependencyProperty MultiDieBackgroundProperty =
           DependencyProperty.RegisterAttached("MultiDieBackground", typeof(Brush),
                                               typeof(DieSelectionControl), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush MultiDieBackground
        {
            get { return (Brush)GetValue(MultiDieBackgroundProperty); }
            set { SetValue(MultiDieBackgroundProperty, value); }
        }

        public static readonly DependencyProperty MultiDieBorderColorProperty = DependencyProperty.RegisterAttached("MultiDieBorderColor", typeof(Brush),typeof(DieSelectionControl), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush MultiDieBorderColor
        {
            get { return (Brush)GetValue(MultiDieBorderColorProperty); }
            set { SetValue(MultiDieBorderColorProperty, value); }
        }


        public static readonly DependencyProperty DieColorProperty =
           DependencyProperty.RegisterAttached("DieColor", typeof(System.Windows.Media.Color),
                                               typeof(DieSelectionControl));

        public Color DieColor
        {
            get { return (Color)GetValue(DieColorProperty); }
            set
            {
                SetValue(DieColorProperty, value);

                // Each die gets the colour as its DieBackground, which is visible only on dies
                // whose HighlightColor is Transparent.
                for (int i = 1; i <= DieCount; i++)
                {
                    var dieCtrl = GetDieById(i);
                    dieCtrl.DieBackground = value;
                }
            }
        }

        public double DieRadius
        {
            get
            {
                double num = Convert.ToDouble(Resources["ButtonDiameter"]);
                return num / 2;
            }
            set
            {
                Resources["ButtonDiameter"] = value * 2;
            }
        }


        public MultiDiePlugin.Common.IDieUnit this[int dieNumber]
        {
            get
            {
                // Accepts both die numbers 1..DieCount and DieIds 101..100+DieCount: with 7 dies,
                // 3 and 103 both give die 3, while 0, 100 and 108 give null.
                int mod = dieNumber % 100;
                if (mod < 1 || mod > this.DieCount )
                {
                    return null;
                }
                return this.GetDieById(mod);
            }
        }

        //! get all die descriptions
        public IDictionary<int, string > GetDiesDescriptions()
        {
            Dictionary<int, string> dictRet = new Dictionary<int, string>();

            for (int i = 1; i <= DieCount; i++)
            {
                var dieCtrl = GetDieById(i);

                // The keys are die indexes 1..DieCount, not the 101-based DieIds.
                dictRet.Add(i, dieCtrl.Description);
            }

            return dictRet;
        }

        private DieControl GetDieById(int id)
        {
            // Dies are looked up by XAML name; the as-cast yields null when no DieControl has that
            // name.
            return this.FindName("bDie" + id.ToString()) as DieControl;
        }

        private void UpdateDieLayout()
        {
            this.dieContainer.Children.Clear();
        }

        private MultiDiePlugin.Common.Legend Legend { get; set; }

        public void AddLegendBunch(IDictionary<string, System.Windows.Media.Color> legendBunch)
        {
            foreach(var kvp in legendBunch)
            {
                this.Legend.AddLegend(kvp.Key, kvp.Value);
            }
        }

        public void AddLegend(string text, System.Windows.Media.Color color)
        {
            try
            {
                this.Legend.AddLegend(text, color);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private Dictionary<string, int> _usedColorKeys = new Dictionary<string, int>();


        public DieSelectionControl()
        {
            // DataContext is set before InitializeComponent so that bindings created while the
            // XAML loads already see this control.
            this.DataContext = this;
            InitializeComponent();

            for (int i = 1; i <= DieCount; i++)
            {
                var dieCtrl = GetDieById(i);

                // Die 1 keeps the position it has in the XAML; only dies 2 and up are placed on
                // the circle, so with a single die no angle is ever computed.
                if (i != 1)
                {
                    Canvas.SetTop(dieCtrl, GetYCoord(i));
                    Canvas.SetLeft(dieCtrl, GetXCoord(i));
                }

                // DieId uses an offset of 100, e.g. die 3 gets 103; DieClicked reports this value
                // and GetInvalidDieIds checks against it.
                dieCtrl.DieId = i + 100;

                dieCtrl.PreviewMouseLeftButtonDown += Die_PreviewMouseLeftButtonDown;
                dieCtrl.DieColorKeyChanged += DieColorKeyChanged;
                dieCtrl.DieDescriptionChanged += mDieDescriptionChanged;
            }

            // The legend must exist before any colour key is set, because DieColorKeyChanged reads
            // Legend.LegendPair.
            this.Legend = new Common.Legend();
        }

        public void ResetToDefault()
        {
            // The counts are cleared first, so when each ResetControl raises its key change the
            // old key is no longer found and nothing is decremented; the empty new key is never
            // counted.
            _usedColorKeys.Clear();
            for(int i = 1; i <= DieCount; i++)
            {
                var dieCtrl = GetDieById(i);
                dieCtrl.ResetControl();
            }
        }

        private void DieColorKeyChanged(string oldKey, string newKey, DieControl dieCtrl)
        {
            // Reference count per key: assigning "Krone" to dies 1 and 3 gives a count of 2,
            // clearing die 3 drops it to 1, and clearing die 1 removes the entry. Empty keys are
            // never added, and a null key leaves the counts unchanged.
            if (oldKey != null)
                if (_usedColorKeys.ContainsKey(oldKey))
                {
                    if (_usedColorKeys[oldKey] == 1)
                    {
                        _usedColorKeys.Remove(oldKey);
                    }
                    else
                    {
                        _usedColorKeys[oldKey]--;
                    }
                }
            if (newKey != null && _usedColorKeys.ContainsKey(newKey))
            {
                _usedColorKeys[newKey]++;
            }
            else if (newKey != null && !(newKey == string.Empty) )
            {
                _usedColorKeys.Add(newKey, 1);
            }

            if (newKey == null || newKey == string.Empty)
            {
                dieCtrl.HighlightColor = Colors.Transparent;
                return; 
            }

            // Keys that are not in the legend still highlight the die, in yellow.
            var localColor = Legend.LegendPair.ContainsKey(newKey) ? Legend.LegendPair[newKey] : Colors.Yellow;
            dieCtrl.HighlightColor = localColor;
        }

        protected void OnDieClicked(DieEventArgs e)
        {
            if (this.DieClicked != null)
            {
                this.DieClicked(e);
            }
        }

        void Die_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DieControl dieCntrl = sender as DieControl;

            if (dieCntrl != null)
            {

                // Only presses that land on an Ellipse inside the die raise DieClicked, so presses
                // on its text or other elements go unreported; the tunnelling preview event
                // reaches this handler before the die's own children.
                var ellipse = e.OriginalSource as Ellipse;
                if (ellipse != null)
                {
                    this.OnDieClicked(new DieEventArgs(dieCntrl.DieId, dieCntrl.Label));
                    return;
                }
            }
        }

        void mDieDescriptionChanged(string newText, MultiDiePlugin.Common.IDieUnit dieCntrl)
        {
            if (this.DieDescriptionChanged != null)
                this.DieDescriptionChanged(newText, dieCntrl);
        }

        private double GetXCoord(int dieNumber)
        {
            // The angle in degrees is -n·360/(DieCount-1) + RotateAngle, converted to radians.
            // With 7 dies the step is 60°, so die 2 sits at -120° and x = -0.5·r - DieRadius +
            // Radius + 24, where r = Radius - DieRadius - Border; subtracting DieRadius turns the
            // centre point into the die's left edge.
            return Math.Cos((-dieNumber * (360d / (DieCount - 1)) + RotateAngle) / 180 * Math.PI) * (Radius - DieRadius - Border) - DieRadius + Radius + 24;
        }

        private double GetYCoord(int dieNumber)
        {
            // Uses the same angle as GetXCoord; with 7 dies, die 2 gets y ≈ -0.866·r - DieRadius +
            // Radius + 10, which is above the centre because canvas y grows downward.
            return Math.Sin((-dieNumber * (360d / (DieCount - 1)) + RotateAngle) / 180 * Math.PI) * (Radius - DieRadius - Border) - DieRadius + Radius + 10;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AjustMultiDieSize(e.NewSize);
        }

        private void AjustMultiDieSize(Size newSize)
        {

            // A uniform scale keeps the circle round: a 400×257.5 control gives 257.5/515 = 0.5.
            var scale = Math.Min(newSize.Height, newSize.Width) / WIDTH;
            this.multiDieContainer.LayoutTransform = new ScaleTransform(scale, scale);
        }

        public FrameworkElement VisualElement
        {
            get { return this; }
        }


	    public IList<int> GetInvalidDieIds(IList<int> ids)
	    {
            // Valid ids are the DieIds 101..100+DieCount; with 7 dies, [100, 101, 107, 108, 3]
            // yields [100, 108, 3], so plain indexes count as invalid here even though the indexer
            // accepts them.
            return ids.Where(id => id < 101 || id > 100 + this.DieCount).ToList();
	    }

        private bool _useLabelForDescription;

	    public bool UseLabelForDescription
	    {
            get { return _useLabelForDescription; }
            set
            {
                _useLabelForDescription = value;
                // Stores the flag and pushes it to every die, so each switches its description
                // element.
                for (int i = 1; i <= DieCount; i++)
                {
                    var dieCtrl = GetDieById(i);
                    
                    dieCtrl.UseLabelForDescription = value;
                }
            }
	    }

        
    }
}
