// Stand-in for WPF's PresentationCore, which Mono does not have: only Keyboard.IsKeyDown, which
// UpdownControl calls, answered from Windows Forms' modifier keys.
using System.Windows.Forms;

namespace System.Windows.Input
{
    public static class Keyboard
    {
        public static bool IsKeyDown(Key key)
        {
            switch (key)
            {
                case Key.LeftShift:
                case Key.RightShift:
                    return (Control.ModifierKeys & Keys.Shift) != 0;
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    return (Control.ModifierKeys & Keys.Control) != 0;
                case Key.LeftAlt:
                case Key.RightAlt:
                    return (Control.ModifierKeys & Keys.Alt) != 0;
                default:
                    return false;
            }
        }
    }
}
