/*
 * Lays out title and info pairs as rounded cards. Two consecutive cards share a row when both keep
 * their title and info on single lines at half width; otherwise the card takes the full width.
 * SetItems replaces the cards and requests a measure. MeasureOverride and ArrangeOverride both run
 * Layout, which writes each card's Rect and contentHeight, and Draw only paints those stored
 * rectangles.
 */
using quadaTro.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace quadaTro.Controls
    {
    // Titled info cards, two per row, or one when the item is too long for half a row.
    public sealed class SkInfoCards : SkElement
        {
        const float Gap = 6f;
        const float PadX = 9f, PadY = 6f;
        const float Radius = 6f;
        /// <summary>
        /// Extra space added below every row, on top of Gap.
        /// </summary>
        const float RowShadow = 3f;

        static SkFont TitleFont { get { return SkFonts.Ui ( 9f ); } }
        static SkFont InfoFont { get { return SkFonts.Ui ( 11f, true ); } }

        struct Card { public String Title, Info; public RectangleF Rect; }

        Card[] cards = new Card[0];
        float contentHeight;

        public SkInfoCards() { }

        public void SetItems ( IEnumerable<ValueTuple<String, String>> items )
            {
            List<Card> list = new List<Card> ();
            foreach ( ValueTuple<String, String> item in items )
                list.Add ( new Card { Title = item.Item1 ?? "", Info = item.Item2 ?? "" } );
            cards = list.ToArray ();
            InvalidateMeasure ();
            }

        /// <summary>
        /// One line's height, measured on "Ag" so it covers ascenders and descenders, rounded up.
        /// </summary>
        float Line ( SkFont font ) { return (float) Math.Ceiling ( MeasureText ( "Ag", font ).Height ); }

        float CardHeight ( Card card, float width )
            {
            // Text width is never below 20 px, even for very narrow cards.
            float textW = Math.Max ( 20, width - (int) PadX * 2 );
            float title = MeasureText ( card.Title, TitleFont, textW ).Height;
            float info = card.Info.Length == 0 ? 0 : MeasureText ( card.Info, InfoFont, textW ).Height;
            // The extra 1 px matches the gap Draw leaves between the title and the info.
            return (float) Math.Ceiling ( (int) PadY * 2 + title + info + ( info > 0 ? 1 : 0 ) );
            }

        // A row is two cards exactly when neither side runs past its horizontal bound: its title
        // stays on one line and its info stays on one line.
        bool FitsHalf ( Card card, float half )
            {
            float textW = Math.Max ( 20, half - (int) PadX * 2 );
            float title = Line ( TitleFont );
            float info = Line ( InfoFont );
            // The 1 px tolerance keeps rounding differences in measurement from splitting a row.
            return MeasureText ( card.Title, TitleFont, textW ).Height <= title + 1
                   && ( card.Info.Length == 0 || MeasureText ( card.Info, InfoFont, textW ).Height <= info + 1 );
            }

        void Layout ( float width )
            {
            float half = ( width - Gap ) / 2;
            float y = 0;
            int i = 0;
            while ( i < cards.Length )
                {
                // Pairing is greedy. A card that fits but whose next card does not is placed
                // alone, and the next card is then tried again as the start of the following row.
                // A last card with no partner is always full width.
                if ( FitsHalf ( cards[i], half ) && i + 1 < cards.Length && FitsHalf ( cards[i + 1], half ) )
                    {
                    // Both cards take the taller height so the row stays even.
                    float h = Math.Max ( CardHeight ( cards[i], half ), CardHeight ( cards[i + 1], half ) );
                    cards[i].Rect = new RectangleF ( 0, y, half, h );
                    cards[i + 1].Rect = new RectangleF ( half + Gap, y, half, h );
                    y += h + RowShadow + Gap;
                    i += 2;
                    }
                else
                    {
                    float h = CardHeight ( cards[i], width );
                    cards[i].Rect = new RectangleF ( 0, y, width, h );
                    y += h + RowShadow + Gap;
                    i += 1;
                    }
                }
            // The trailing Gap of the last row is removed, but RowShadow stays. Example: one card
            // 30 high gives y = 30 + 3 + 6 = 39 and a height of 33.
            contentHeight = cards.Length == 0 ? 0 : y - Gap;
            }

        protected override SizeF MeasureOverride ( SizeF available )
            {
            // With unbounded width, layout falls back to 200 px.
            float width = float.IsInfinity ( available.Width ) ? 200 : available.Width;
            Layout ( width );
            return new SizeF ( width, contentHeight );
            }

        protected override void ArrangeOverride ( SizeF size ) { Layout ( size.Width ); }

        protected override void Draw ( SkCanvas c )
            {
            foreach ( Card card in cards )
                {
                SkPaint.Plate ( c, card.Rect, Radius );
                RectangleF inner = new RectangleF ( card.Rect.X + PadX, card.Rect.Y + PadY,
                    card.Rect.Width - PadX * 2, card.Rect.Height - PadY * 2 );
                float titleH = MeasureText ( card.Title, TitleFont, inner.Width ).Height;
                c.DrawText ( card.Title, TitleFont, Theme.TextDim,
                    new RectangleF ( inner.X, inner.Y, inner.Width, titleH ),
                    new SkTextStyle ( ContentAlignment.TopLeft, true ) );
                if ( card.Info.Length > 0 )
                    c.DrawText ( card.Info, InfoFont, Theme.Text,
                        new RectangleF ( inner.X, inner.Y + titleH + 1, inner.Width, inner.Bottom - inner.Y - titleH - 1 ),
                        new SkTextStyle ( ContentAlignment.TopLeft, true ) );
                }
            }
        }
    }
