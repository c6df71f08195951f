/*
 * Adds full-width rows for the apron settings pages to a FormPanel: a divider heading, a captioned
 * segmented control spread over two lines, and an inline segmented row. Each helper returns the
 * FormRow the panel created. Help icons and notes are added only when their UiText is not empty.
 */
using quadaTro.Controls;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>Shared row builders for the apron settings pages.</summary>
    internal static class ApronUiKit
    {
        public static FormRow Section(FormPanel form,UiText title,UiText help=default)
        {
            var head=new Flex{Horizontal=true,Gap=6};
            // The divider takes all free width, and the optional help key sits at a fixed 18 px on
            // its right.
            head.Add(new SkDivider{Text=title},FlexSize.Fill(),0);
            if(help.IsEmpty==false)
            {
                SkKey helpKey=Ui.IconButton("HelpCircleOutline",default,18);
                helpKey.ToolTip=help;
                head.Add(helpKey,FlexSize.Px(18),18);
            }
            return form.AddFull(head,22);
        }

        /// <summary>Captioned segmented control occupying one full row.</summary>
        public static FormRow SegmentedBlock(FormPanel form,UiText title,UiText help,System.Collections.Generic.IList<UiText> options,int index,
            System.Action<int> changed,UiText note=default)
        {
            // The index is passed through unchanged here, unlike Segmented below, which clamps it.
            SkTabStrip strip=FormPanel.Segmented(options,index,changed);
            strip.Uniform=true;
            // Caption left, followed by an optional help key and note.
            var caption=new Flex{Horizontal=true,Gap=4};
            caption.Add(new SkLabel{Text=title,FontPx=11,Dim=false},FlexSize.Content);
            if(help.IsEmpty==false)
            {
                SkKey helpKey=Ui.IconButton("HelpCircleOutline",default,16);
                helpKey.ToolTip=help;
                caption.Add(helpKey,FlexSize.Px(16),16);
            }
            if(note.IsEmpty==false)caption.Add(new SkLabel{Text=note,FontPx=9,Bold=false},FlexSize.Content);
            // The trailing filler takes the spare width, so the caption, help key and note stay
            // packed to the left.
            caption.Add(new Flex(),FlexSize.Fill());
            // The strip keeps its own width; a filler takes the rest of the row.
            var indented=new Flex{Horizontal=true};
            indented.Add(strip,FlexSize.Content,24);
            indented.Add(new Flex(),FlexSize.Fill());
            var block=new Flex{Gap=4};
            block.Add(caption,FlexSize.Px(18));
            block.Add(indented,FlexSize.Px(26));
            // The row height of 48 is the 18 px caption plus the 4 px gap plus the 26 px strip
            // line.
            return form.AddFull(block,48);
        }

        public static FormRow Segmented(FormPanel form,UiText title,System.Collections.Generic.IList<UiText> options,int index,
            System.Action<int> changed,float width=0)
        {
            // A negative index is raised to 0, so -1 selects the first option.
            FormRow row=form.AddSegmented(title,options,System.Math.Max(0,index),changed,out SkTabStrip strip,width);
            strip.Uniform=true;   // every label gets the width of the longest
            return row;
        }

        /// <summary>
        /// Forwards the key unchanged to Tr.T.
        /// </summary>
        public static string T(string key)=>Tr.T(key);
    }
}
