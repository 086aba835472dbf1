using System.Windows.Forms;
using System.Threading;

namespace Meldanix.Common
{
    /// <summary>
    /// A utility class that displays message boxes, using right-to-left reading where required.
    /// </summary>
    public static class FormsMessageBoxUtility
    {
        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The help file to show to the user.</param>
        /// <param name="navigator">What part of the help file to display on start.</param>
        /// <param name="param">The help topic ID.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            string messageBoxText,
            string caption,
            MessageBoxButtons button,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton,
            MessageBoxOptions options,
            string helpFilePath,
            HelpNavigator navigator,
            object param)
        {
            // Uses the thread's formatting culture, not the UI culture. RtlReading is OR-ed in, so
            // the caller's other option flags are kept, and passing it already set changes
            // nothing.
            if (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, helpFilePath, navigator, param);
            }
            else
            {
                // Left-to-right cultures pass the options through unchanged.
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options, helpFilePath, navigator, param);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The help file to show to the user.</param>
        /// <param name="navigator">What part of the help file to display on start.</param>
        /// <param name="param">The help topic ID.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
            string messageBoxText,
            string caption,
            MessageBoxButtons button,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton,
            MessageBoxOptions options,
            string helpFilePath,
            HelpNavigator navigator,
            object param)
        {
            // Only a Control owner is inspected; a null owner or another IWin32Window never gets
            // right-to-left reading, whatever the culture.
            var control = owner as Control;
            // Only RightToLeft.Yes counts; Inherit does not, even when a parent control is
            // right-to-left.
            if (control != null && control.RightToLeft == RightToLeft.Yes)
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, helpFilePath, navigator, param);
            }
            else
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options, helpFilePath, navigator, param);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The path to the help file to show to the user.</param>
        /// <param name="keyword">The keyword to the help file to display on start.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
           string messageBoxText,
           string caption,
           MessageBoxButtons button,
           MessageBoxIcon icon,
           MessageBoxDefaultButton defaultButton,
           MessageBoxOptions options,
           string helpFilePath,
           string keyword)
        {
            // Same culture rule as the navigator overload, but using a help keyword instead.
            if (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, helpFilePath, keyword);
            }
            else
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options, helpFilePath, keyword);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The path to the help file to show to the user.</param>
        /// <param name="keyword">The keyword to the help file to display on start.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
           string messageBoxText,
           string caption,
           MessageBoxButtons button,
           MessageBoxIcon icon,
           MessageBoxDefaultButton defaultButton,
           MessageBoxOptions options,
           string helpFilePath,
           string keyword)
        {
            // Same owner rule as above: only a Control set explicitly to RightToLeft.Yes switches
            // reading order.
            var control = owner as Control;
            if (control != null && control.RightToLeft == RightToLeft.Yes)
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, helpFilePath, keyword);
            }
            else
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options, helpFilePath, keyword);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The help file to show to the user.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon,
          MessageBoxDefaultButton defaultButton,
          MessageBoxOptions options,
          string helpFilePath)
        {
            // Culture rule applied to the help-file-only overload.
            if (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, helpFilePath);
            }
            else
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options, helpFilePath);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The help file to show to the user.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon,
          MessageBoxDefaultButton defaultButton,
          MessageBoxOptions options,
          string helpFilePath)
        {
            // Owner rule applied to the help-file-only overload.
            var control = owner as Control;
            if (control != null && control.RightToLeft == RightToLeft.Yes)
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, helpFilePath);
            }
            else
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options, helpFilePath);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="displayHelpButton">Whether to display a help button on the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            string messageBoxText,
            string caption,
            MessageBoxButtons button,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton,
            MessageBoxOptions options,
            bool displayHelpButton)
        {
            // This overload is the common target of the shorter culture-based overloads below.
            if (Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft)
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading, displayHelpButton);
            }
            else
            {
                return MessageBox.Show(messageBoxText, caption, button, icon, defaultButton, options, displayHelpButton);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
            string messageBoxText,
            string caption,
            MessageBoxButtons button,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton,
            MessageBoxOptions options)
        {
            // This overload is the common target of the shorter owner-based overloads below.
            var control = owner as Control;
            if (control != null && control.RightToLeft == RightToLeft.Yes)
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options | MessageBoxOptions.RtlReading);
            }
            else
            {
                return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultButton, options);
            }
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            string messageBoxText,
            string caption,
            MessageBoxButtons button,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton,
            MessageBoxOptions options)
        {
            // Routes through the help-button overload with the button hidden, so the culture check
            // runs there.
            const bool displayHelpButton = false;

            return Show(messageBoxText, caption, button, icon, defaultButton, options, displayHelpButton);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The help file to show to the user.</param>
        /// <param name="navigator">What part of the help file to display on start.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon,
          MessageBoxDefaultButton defaultButton,
          MessageBoxOptions options,
          string helpFilePath,
          HelpNavigator navigator)
        {
            // A null help topic parameter makes this equivalent to opening the help file at the
            // given navigator position.
            return Show(messageBoxText, caption, button, icon, defaultButton, options, helpFilePath, navigator, null);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <param name="options">The options to display with the message box.</param>
        /// <param name="helpFilePath">The help file to show to the user.</param>
        /// <param name="navigator">What part of the help file to display on start.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon,
          MessageBoxDefaultButton defaultButton,
          MessageBoxOptions options,
          string helpFilePath,
          HelpNavigator navigator)
        {
            // Forwards with a null topic, so the owner rule still applies.
            return Show(owner, messageBoxText, caption, button, icon, defaultButton, options, helpFilePath, navigator, null);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon,
          MessageBoxDefaultButton defaultButton)
        {
            // The literal 0 converts implicitly to MessageBoxOptions and means no option flags,
            // leaving the culture check to add RtlReading.
            return Show(messageBoxText, caption, button, icon, defaultButton, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <param name="defaultButton">Which button the user wants to act on by default.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon,
          MessageBoxDefaultButton defaultButton)
        {
            // 0 means no option flags; whether RtlReading is added depends only on the owner.
            return Show(owner, messageBoxText, caption, button, icon, defaultButton, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon)
        {
            // Button1 as default and no options, matching the MessageBox defaults.
            return Show(messageBoxText, caption, button, icon, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <param name="icon">An icon that indicates the severity of the message.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
          string messageBoxText,
          string caption,
          MessageBoxButtons button,
          MessageBoxIcon icon)
        {
            // Same defaults as the culture-based overload, but decided by the owner.
            return Show(owner, messageBoxText, caption, button, icon, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
          string messageBoxText,
          string caption,
          MessageBoxButtons button)
        {
            // No icon, first button as default and no options.
            return Show(messageBoxText, caption, button, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <param name="button">The buttons that should appear on the message box. The default is <see cref="MessageBoxButtons.OK"/>.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
          string messageBoxText,
          string caption,
          MessageBoxButtons button)
        {
            // No icon, first button as default and no options, with the owner rule applied.
            return Show(owner, messageBoxText, caption, button, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
          string messageBoxText,
          string caption)
        {
            // OK button only, with no icon and no options.
            return Show(messageBoxText, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <param name="caption">The title of the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(
            IWin32Window owner,
          string messageBoxText,
          string caption)
        {
            // OK button only; reading order depends on the owner.
            return Show(owner, messageBoxText, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the current culture is right-to-left.
        /// </summary>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(string messageBoxText)
        {
            // An empty caption gives a title bar with no text.
            return Show(messageBoxText, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Displays a message box using the specified parameters. This method should work like System.Windows.Forms.MessageBox,
        /// except that right-to-left reading is used when the owner is right-to-left.
        /// </summary>
        /// <param name="owner">The <see cref="IWin32Window"/> object that owns this message box.</param>
        /// <param name="messageBoxText">The test that should be displayed inside the message box.</param>
        /// <returns>A <see cref="DialogResult"/> with the result of the dialog.</returns>
        public static DialogResult Show(IWin32Window owner, string messageBoxText)
        {
            // An empty caption and an OK button; reading order follows the owner, not the culture.
            return Show(owner, messageBoxText, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
        }
    }
}
