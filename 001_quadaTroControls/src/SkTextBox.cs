/*
 * Builds a single-line entry field on SkInputBase, adding an alphanumeric filter, a suggestion
 * dropdown, Enter, Escape and arrow-key handling, and a password reveal button. Each change to the
 * TextBox's text filters the text, raises TextChanged and asks the Suggestions callback for a new
 * list, unless Pick is filling the box. That list is kept in shown so a picked index maps back to
 * its value. Remote edits set remoteEditing so suggestions stay open without native focus; submit,
 * blur, a pick and detaching all clear it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace quadaTro.Controls
    {
    public sealed class SkSuggestion
        {
        public SkSuggestion ( String value, String display = null )
            {
            // A null value becomes empty, and an empty display falls back to the value.
            Value = value ?? "";
            Display = String.IsNullOrEmpty ( display ) ? Value : display;
            }

        public String Value { get; private set; }
        public String Display { get; private set; }
        }

    // Single-line field: a borderless TextBox floated in the surface, the well around it, the
    // placeholder, an optional password reveal button and the surface suggest list.
    public sealed class SkTextBox : SkInputBase
        {
        readonly SkMenu.Suggest suggest;
        /// <summary>
        /// filling is true only while Pick writes the box, so that change does not reopen
        /// suggestions.
        /// </summary>
        bool alphaNumeric, remoteEditing, filling;
        /// <summary>
        /// shown is the list last handed to the dropdown; Pick indexes into it.
        /// </summary>
        IReadOnlyList<SkSuggestion> shown = new SkSuggestion[0];

        public SkTextBox ()
            {
            suggest = new SkMenu.Suggest ( Box, Pick );

            Box.TextChanged += ( s, e ) =>
                {
                // Sanitize assigns Box.Text, which raises TextChanged again with the cleaned text.
                // The outer call returns, so listeners see only the clean text, once.
                if ( alphaNumeric && Sanitize () )
                    return;
                var h = TextChanged;
                if ( h != null )
                    h ( this, EventArgs.Empty );
                if ( !filling )
                    RefreshSuggestions ();
                };

            Box.KeyPress += ( s, e ) =>
                {
                // Only ASCII letters and digits get through; control characters such as Backspace
                // still pass.
                if ( alphaNumeric && !Char.IsControl ( e.KeyChar ) && !IsAlphaNumeric ( e.KeyChar ) )
                    e.Handled = true;
                };

            Box.KeyDown += ( s, e ) =>
                {
                switch ( e.KeyCode )
                    {
                    case Keys.Down:
                    case Keys.Up:
                        // Arrows are consumed only when the dropdown used them; otherwise the
                        // caret moves as usual.
                        if ( suggest.Move ( e.KeyCode == Keys.Down ? 1 : -1 ) )
                            e.Handled = e.SuppressKeyPress = true;
                        break;
                    case Keys.Escape:
                        if ( suggest.IsOpen )
                            {
                            suggest.Close ();
                            e.Handled = e.SuppressKeyPress = true;
                            }
                        break;
                    case Keys.Return:
                        // Highlighted suggestion wins the Enter.
                        if ( suggest.PickHot () )
                            e.SuppressKeyPress = true;
                        else
                            {
                            // With nothing highlighted, the list closes. Enter is suppressed only
                            // when a Submitted listener exists.
                            suggest.Close ();
                            var h = Submitted;
                            if ( h != null )
                                {
                                e.SuppressKeyPress = true;
                                h ( this, EventArgs.Empty );
                                }
                            }
                        break;
                    }
                };

            Box.GotFocus += ( s, e ) => RefreshSuggestions ();
            Box.LostFocus += ( s, e ) =>
                {
                // While the dropdown is showing, losing focus neither closes it nor raises
                // Blurred.
                if ( suggest.Showing )
                    return;
                suggest.Close ();
                var h = Blurred;
                if ( h != null )
                    h ( this, EventArgs.Empty );
                };
            }

        public event EventHandler TextChanged;
        public event EventHandler Blurred;
        public event EventHandler Submitted;
        public event EventHandler<String> SuggestionPicked;   // after the box has been filled

        public Func<String, IReadOnlyList<SkSuggestion>> Suggestions { get; set; }

        public bool AlphaNumeric
            {
            get { return alphaNumeric; }
            set { alphaNumeric = value; if ( value ) Sanitize (); }
            }

        /// <summary>
        /// The c &lt; 128 check keeps out non-ASCII letters and digits.
        /// </summary>
        static bool IsAlphaNumeric ( char c ) { return c < 128 && Char.IsLetterOrDigit ( c ); }

        // Paste/programmatic text bypasses KeyPress; strip what typing cannot have produced.
        bool Sanitize ()
            {
            String cur = Box.Text;
            if ( cur.All ( IsAlphaNumeric ) )
                return false;
            // The caret is clamped to the shorter text. Example: "ab-c" with the caret at 4
            // becomes "abc" with the caret at 3.
            int caret = Box.SelectionStart;
            String clean = new String ( cur.Where ( IsAlphaNumeric ).ToArray () );
            Box.Text = clean;
            Box.SelectionStart = Math.Min ( clean.Length, caret );
            return true;
            }

        void RefreshSuggestions ()
            {
            var fn = Suggestions;
            // The dropdown is closed whenever the field cannot take suggestions. Remote editing
            // counts as having focus.
            if ( fn == null || Surface == null || !IsShown || !IsEnabled || Box.ReadOnly || ( !Box.Focused && !remoteEditing ) )
                { suggest.Close (); return; }
            shown = fn ( Box.Text ) ?? new SkSuggestion[0];
            suggest.Update ( ScreenBounds, shown.Select ( x => x.Display ).ToList () );
            }

        void Pick ( int index )
            {
            // An index outside the current list is ignored.
            if ( index < 0 || index >= shown.Count )
                return;
            String value = shown[index].Value;
            filling = true;
            try { Box.Text = value; Box.SelectionStart = Box.Text.Length; }
            finally { filling = false; }
            remoteEditing = false;   // the field was filled, not typed into remotely
            InvalidateVisual ();
            var h = SuggestionPicked;
            if ( h != null )
                h ( this, Box.Text );
            }

        protected override void OnRemoteEdited ()
            {
            remoteEditing = true;
            RefreshSuggestions ();
            }

        public override void RemoteSubmit ()
            {
            remoteEditing = false;
            suggest.Close ();
            var h = Submitted;
            if ( h != null )
                h ( this, EventArgs.Empty );
            }

        public override void RemoteBlur ()
            {
            remoteEditing = false;
            suggest.Close ();
            var h = Blurred;
            if ( h != null )
                h ( this, EventArgs.Empty );
            }

        protected override void OnDetached ()
            {
            base.OnDetached ();
            remoteEditing = false;
            suggest.Close ();
            }

        public String Text
            {
            get { return Box.Text; }
            // The caret keeps its distance from the end, so a filter that drops a typed character
            // leaves it where the typing was.
            set { int tail = Box.Text.Length - Box.SelectionStart; Box.Text = value ?? ""; Box.SelectionStart = Math.Max ( 0, Box.Text.Length - tail ); }
            }

        public bool Password
            {
            get { return password; }
            // Switching password mode resets the reveal. It also re-measures, because
            // TrailingWidth changes with it.
            set { password = value; revealed = false; Box.UseSystemPasswordChar = value; InvalidateMeasure (); }
            }
        bool password;

        public bool Revealed
            {
            get { return revealed; }
            // Has no effect on a field that is not a password field.
            set { if ( !password || revealed == value ) return; revealed = value; Box.UseSystemPasswordChar = !value; InvalidateVisual (); }
            }
        bool revealed;

        const float EyeWidth = 22, EyeIcon = 14;

        protected override float TrailingWidth { get { return password ? EyeWidth : 0; } }
        /// <summary>
        /// The eye sits 4 px from the right edge; TrailingWidth narrows the native box by its 22
        /// px.
        /// </summary>
        RectangleF EyeRect { get { return new RectangleF ( Bounds.Width - EyeWidth - 4, 0, EyeWidth, Bounds.Height ); } }
        String EyeName { get { return revealed ? "EyeOffOutline" : "EyeOutline"; } }

        protected override void OnAttached ()
            {
            base.OnAttached ();
            // Both eye glyphs are prefetched on attach, at the size and colour Draw uses.
            Icons.Prefetch ( "EyeOutline", EyeIcon, Theme.TextDim );
            Icons.Prefetch ( "EyeOffOutline", EyeIcon, Theme.TextDim );
            }

        protected override void Draw ( SkCanvas c )
            {
            base.Draw ( c );
            if ( !password )
                return;
            RectangleF eye = EyeRect;
            c.DrawIcon ( EyeName, Theme.TextDim, new RectangleF ( eye.X + ( eye.Width - EyeIcon ) / 2, eye.Y + ( eye.Height - EyeIcon ) / 2, EyeIcon, EyeIcon ) );
            }

        protected override void OnPointerDown ( SkPointerEventArgs e )
            {
            // A click on the eye toggles the reveal and skips the base handler, so the TextBox is
            // not focused.
            if ( password && IsEnabled && EyeRect.Contains ( e.Position ) )
                {
                Revealed = !revealed;
                return;
                }
            base.OnPointerDown ( e );
            }

        protected override void OnPointerMove ( SkPointerEventArgs e )
            {
            base.OnPointerMove ( e );
            // The cursor becomes a hand over the eye and an I-beam elsewhere.
            Cursor = password && EyeRect.Contains ( e.Position ) ? Cursors.Hand : Cursors.IBeam;
            }

        public bool ReadOnly
            {
            get { return Box.ReadOnly; }
            set { Box.ReadOnly = value; }
            }

        public bool UpperCase
            {
            get { return Box.CharacterCasing == CharacterCasing.Upper; }
            set { Box.CharacterCasing = value ? CharacterCasing.Upper : CharacterCasing.Normal; }
            }

        public int MaxLength
            {
            get { return Box.MaxLength; }
            set { Box.MaxLength = value; }
            }

        public HorizontalAlignment TextAlign
            {
            get { return Box.TextAlign; }
            set { Box.TextAlign = value; }
            }
        }
    }
