/*
 * Hosts a borderless WinForms TextBox inside a surface element, painting the rounded well itself
 * and placing the native box inside it. ApplySkin pushes the font and colours onto the TextBox on
 * attach, skin change, resize and font changes. The placeholder is sent as a Windows cue banner
 * once the handle exists. When painting offscreen, or when the native box is suppressed, Draw
 * renders the text or placeholder itself. The Remote members let an outside input channel read and
 * set the text under the box's length and casing limits.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace quadaTro.Controls
    {
    // Shared text-entry core: owns the TextBox handle, the well paint, and the placeholder drawn
    // where the cue banner is not shown.
    public abstract class SkInputBase : SkNativeHost
        {
        const int EM_SETCUEBANNER = 0x1501;

        [DllImport ( "user32.dll", CharSet = CharSet.Unicode )]
        static extern IntPtr SendMessage ( IntPtr hWnd, int msg, IntPtr wParam, String lParam );

        UiText placeholder;
        float fontPx = 11f;
        bool mono;

        protected SkInputBase () : base ( new TextBox { BorderStyle = BorderStyle.None, AutoSize = false } )
            {
            // The handle may not exist yet when the placeholder is set, so the cue banner is
            // applied again once the handle is created.
            Box.HandleCreated += ( s, e ) => ApplyCue ();
            // A read-only box with a placeholder switches between native and surface-drawn text as
            // its text empties or fills, so it needs a repaint.
            Box.TextChanged += ( s, e ) => { if ( Box.ReadOnly ) InvalidateVisual (); };
            Cursor = Cursors.IBeam;
            }

        protected internal override bool NativeSuppressed
            {
            // The native box is hidden only when it is read-only, empty and has a placeholder for
            // the surface to draw instead.
            get { return Box.ReadOnly && String.IsNullOrEmpty ( Box.Text ) && !String.IsNullOrEmpty ( placeholder.Resolve () ); }
            }

        protected TextBox Box { get { return (TextBox) Native; } }

        public float Radius { get; set; } = 6;

        public UiText Placeholder
            {
            get { return placeholder; }
            set { placeholder = value; ApplyCue (); InvalidateVisual (); }
            }

        public float FontPx
            {
            get { return fontPx; }
            set { fontPx = value; InvalidateMeasure (); ApplySkin (); }
            }

        public bool Mono
            {
            get { return mono; }
            set { mono = value; InvalidateMeasure (); ApplySkin (); }
            }

        protected SkFont Font { get { return mono ? SkFonts.Mono ( fontPx, true ) : SkFonts.Ui ( fontPx ); } }
        protected float LineHeight { get { return MeasureText ( "Ag", Font ).Height; } }

        // Buttons pinned to the trailing edge narrow the native edit box by this much.
        protected virtual float TrailingWidth { get { return 0; } }

        protected override SizeF MeasureOverride ( SizeF available )
            {
            // Asks for 160 px width, capped by the available width. Height is at least 26, or one
            // line plus 10.
            return new SizeF ( Math.Min ( available.Width, 160 ), Math.Max ( 26, LineHeight + 10 ) );
            }

        protected internal override RectangleF NativeRect ()
            {
            // The GDI font height is in physical pixels: convert it with the surface's scale.
            float scale = Surface?.Scale ?? SkDpi.System;
            // Example: a GDI font 30 px high at scale 1.5 gives 20 + 1 = 21 logical px, capped at
            // the element height and centred vertically. The 9 px inset on each side, plus any
            // trailing buttons, comes off the width, which never drops below 1.
            float h = Math.Min ( Bounds.Height, Box.Font.Height / scale + 1 );
            return new RectangleF ( 9, ( Bounds.Height - h ) / 2, Math.Max ( 1, Bounds.Width - 18 - TrailingWidth ), h );
            }

        protected override void OnAttached () { base.OnAttached (); ApplySkin (); ApplyCue (); }
        protected override void OnSkinChanged () { base.OnSkinChanged (); ApplySkin (); ApplyCue (); }
        protected override void OnSizeChanged () { base.OnSizeChanged (); ApplySkin (); }

        protected override void OnPointerDown ( SkPointerEventArgs e )
            {
            base.OnPointerDown ( e );
            // The native box is not focused while remote input is active.
            if ( IsEnabled && !SkSurface.RemoteInputActive )
                Box.Focus ();
            }

        void ApplyCue ()
            {
            // wParam 1 asks Windows to keep the cue banner visible while the box has focus.
            if ( Box.IsHandleCreated )
                SendMessage ( Box.Handle, EM_SETCUEBANNER, (IntPtr) 1, placeholder.Resolve () );
            }

        void ApplySkin ()
            {
            float scale = Surface?.Scale ?? SkDpi.System;
            // The font is converted at the same scale NativeRect divides by, so the box height and
            // the font agree.
            Box.Font = Font.ToGdi ( scale );
            Box.BackColor = Theme.Screen;
            Box.ForeColor = Theme.Text;
            }

        protected override void Draw ( SkCanvas c )
            {
            SkPaint.Screen ( c, new RectangleF ( PointF.Empty, Bounds.Size ), Radius );
            if ( c.Offscreen || NativeSuppressed )
                DrawNativeText ( c );
            }

        void DrawNativeText ( SkCanvas c )
            {
            RectangleF r = NativeRect ();
            string text = Box.Text;
            Color color = Theme.Text;
            // An empty box falls back to the placeholder in the dim colour. A password box shows
            // one bullet per character.
            if ( String.IsNullOrEmpty ( text ) )
                {
                text = placeholder.Resolve ();
                color = Theme.TextDim;
                }
            else if ( Box.UseSystemPasswordChar )
                text = new String ( '●', text.Length );
            if ( String.IsNullOrEmpty ( text ) )
                return;
            ContentAlignment align = Box.TextAlign == HorizontalAlignment.Right ? ContentAlignment.MiddleRight
                                    : Box.TextAlign == HorizontalAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            // The clip keeps long text inside the edit rectangle.
            c.PushClip ( r );
            c.DrawText ( text, Font, color, r, align );
            c.PopClip ();
            }

        // ---- Remote input -------------------------------------------------

        public virtual String RemoteKind
            {
            get { return Box.UseSystemPasswordChar ? "password" : "text"; }
            }

        public String RemoteText { get { return Box.Text; } }

        public bool RemoteEditable
            {
            get { return IsEnabled && IsShown && !Box.ReadOnly; }
            }

        public void RemoteSetText ( String text )
            {
            if ( !RemoteEditable )
                return;
            text = text ?? "";
            // Only a positive MaxLength truncates. Casing follows CharacterCasing.Upper, as typing
            // would.
            if ( Box.MaxLength > 0 && text.Length > Box.MaxLength )
                text = text.Substring ( 0, Box.MaxLength );
            if ( Box.CharacterCasing == CharacterCasing.Upper )
                text = text.ToUpperInvariant ();
            // Text is assigned only when it differs, so identical text raises no TextChanged. The
            // repaint and OnRemoteEdited still run.
            if ( Box.Text != text )
                Box.Text = text;
            InvalidateVisual ();
            OnRemoteEdited ();
            }

        protected virtual void OnRemoteEdited () { }
        public virtual void RemoteSubmit () { }
        public virtual void RemoteBlur () { }
        }
    }
