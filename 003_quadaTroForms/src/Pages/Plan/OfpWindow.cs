/*
 * Shows a flight plan's OFP text in a fixed-title tool window, with a metadata line and a Copy All
 * button. ApplyArgs takes the plan passed as the window argument, sets the title, fills the text
 * view and makes the metadata label re-measure. Copy normalises line endings before writing the
 * text to the clipboard.
 */
using System;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Functions.Plan;

namespace quadaTro.Forms.Pages.Plan
{
    /// <summary>The OFP in its own window, with Copy All.</summary>
    [Window("ofp")]
    public sealed class OfpWindow:ToolWindow,IWindowArgs
    {
        private readonly SkTextView text;
        private readonly SkLabel meta;
        private FlightPlan plan;

        protected override bool SupportsClickThrough=>true;

        public OfpWindow()
        {
            LockedTitle="quadaTro OFP";TitleBarStyle=TitleBarStyle.Fixed;SetDesignSize(660,760,false);
            text=new SkTextView{WordWrap=false,FontPx=11};
            meta=new SkLabel{FontPx=10};
            // The label text is given as a function of the plan field, so a null plan yields an
            // empty line.
            meta.Text=UiText.From(()=>plan==null?"":Tr.T("releaseVersion")+" "+plan.ReleaseVersion+"   ·   AIRAC "+plan.AiracCycle+"   ·   "+plan.DepartureDate);
            SkKey copy=Ui.Primary("plan.ofp.copyAll","CopyOutline");
            copy.Click+=(s,e)=>Copy(text.Text);
            var bottom=new Flex{Horizontal=true,Gap=6};
            bottom.Add(meta,FlexSize.Fill()).Add(copy,FlexSize.Content);
            var content=new Flex{Gap=4};
            content.Add(text,FlexSize.Fill()).Add(bottom,FlexSize.Px(27));
            Body.Add(new SkPanel{Content=content},FlexSize.Fill());
        }

        public void ApplyArgs(object args)
        {
            // Any argument that is not a FlightPlan becomes null, which gives the bare "OFP"
            // title.
            plan=args as FlightPlan;
            DisplayTitle=plan==null?"OFP":"OFP  ·  "+plan.Callsign+"  "+FlightPlan.IcaoOf(plan.Origin)+" → "+FlightPlan.IcaoOf(plan.Arrival);
            text.Text=PlanFunctions.OfpText(plan);
            // The metadata text depends on the plan just stored, so its size has to be recomputed.
            meta.InvalidateMeasure();
        }

        private void Copy(string content)
        {
            if(string.IsNullOrEmpty(content))return;
            // Converting to LF first keeps existing CRLF pairs from doubling their carriage
            // return: "a\r\nb\nc" becomes "a\r\nb\r\nc".
            try{Clipboard.SetText(content.Replace("\r\n","\n").Replace("\n","\r\n"));}
            catch(Exception){return;}
            Dialogs.Success(Tr.T("plan.ofp.copied"),"",this);
        }
    }
}
