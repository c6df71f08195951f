/*
 * Defines a slider that works in whole steps internally and exposes a double value, with caret
 * keys that nudge once on press and then repeat while held. It also defines a square icon centred
 * in its bounds. The inner slider holds value divided by step as an int. Value multiplies the
 * count back, and the readout shows the result. Setting Value in code updates the readout without
 * raising ValueChanged, while slider drags and key nudges do raise it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>A slider with fine decimal steps plus ◂▸ keys that repeat while held — values such as
    /// threshold angles and time constants carry far more precision than wheel clicks.</summary>
    internal sealed class ApronStepSlider:Flex
    {
        private readonly SkSlider slider=new SkSlider();
        private readonly SkLabel readout=new SkLabel{FontPx=11,Dim=false,Align=ContentAlignment.MiddleCenter};
        private readonly Timer repeat=new Timer();
        private int direction;
        private bool quiet;

        public double Step{get;}
        public int Decimals{get;}
        public string Unit{get;}

        public ApronStepSlider(double min,double max,double step,int decimals,string unit=null)
        {
            Step=step;Decimals=decimals;Unit=unit??"";
            Horizontal=true;Gap=4;
            // Bounds become step counts: min 0, max 5 and step 0.05 give a range of 0 to 100.
            slider.Minimum=(int)Math.Round(min/step);
            slider.Maximum=(int)Math.Round(max/step);
            SkKey down=Ui.IconButton("CaretBack",default,22f);
            SkKey up=Ui.IconButton("CaretForward",default,22f);
            Hold(down,-1);Hold(up,1);
            // quiet is true only inside the Value setter, so values set in code refresh the
            // readout but raise no event.
            slider.ValueChanged+=(s,v)=>{Show();if(!quiet)ValueChanged?.Invoke(this,Value);};
            // The first tick comes after the 420 ms delay set on press. Each tick then sets 70 ms,
            // so the repeats speed up.
            repeat.Tick+=(s,e)=>{repeat.Interval=70;Nudge(direction);};
            // The readout width comes from the longer formatted end plus one extra character. For
            // example, min -10, max 5, one decimal and unit "°" measure "-10.0°0".
            string sample=(Format(min).Length>=Format(max).Length?Format(min):Format(max))+"0";
            float width=(float)Math.Ceiling(SkText.Width(sample,SkFonts.Ui(11,true)))+4f;
            Add(down,FlexSize.Px(22),22).Add(slider,FlexSize.Fill(),0).Add(readout,FlexSize.Px(width),0).Add(up,FlexSize.Px(22),22);
            Show();
        }

        public event EventHandler<double> ValueChanged;
        /// <summary>Raised when a step key is pressed.</summary>
        public event EventHandler Touched;

        public double Value
        {
            // Rounding to 4 decimals removes floating error such as 3 × 0.1 = 0.30000000000000004,
            // giving 0.3.
            get=>Math.Round(slider.Value*Step,4);
            set
            {
                quiet=true;
                // finally resets quiet even if setting the slider throws, so later user changes
                // still raise events.
                try{slider.Value=(int)Math.Round(value/Step);}finally{quiet=false;}
                Show();
            }
        }

        private string Format(double v)=>v.ToString("F"+Decimals.ToString(),System.Globalization.CultureInfo.InvariantCulture)+Unit;
        private void Show()=>readout.Text=UiText.Raw(Format(Value));

        private void Nudge(int d)
        {
            // The value is clamped to the range, and at a limit nothing changes, so no event
            // fires.
            int next=Math.Max(slider.Minimum,Math.Min(slider.Maximum,slider.Value+d));
            if(next!=slider.Value)slider.Value=next;
        }

        private void Hold(SkKey key,int d)
        {
            // A press raises Touched, steps once at once, and restarts the timer with the initial
            // 420 ms delay.
            key.PointerDown+=(s,e)=>{Touched?.Invoke(this,EventArgs.Empty);direction=d;Nudge(d);repeat.Stop();repeat.Interval=420;repeat.Start();};
            key.PointerUp+=(s,e)=>repeat.Stop();
            key.PointerLeave+=(s,e)=>repeat.Stop();
        }

        protected override void OnDetached()
        {
            base.OnDetached();
            // Stopping the timer here prevents nudges after the control is removed while a key is
            // held.
            repeat.Stop();
        }
    }

    /// <summary>A plain icon, centred in its bounds.</summary>
    internal sealed class ApronIcon:SkElement
    {
        public string Icon{get;set;}

        protected override void Draw(SkCanvas c)
        {
            // The icon is a square of the shorter side, centred: bounds of 40 × 20 draw a 20 × 20
            // icon at x 10.
            float side=Math.Min(Bounds.Width,Bounds.Height);
            c.DrawIcon(Icon,Theme.Accent,new RectangleF((Bounds.Width-side)/2,(Bounds.Height-side)/2,side,side));
        }
    }
}
