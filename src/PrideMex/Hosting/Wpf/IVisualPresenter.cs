using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace PrideMex.Hosting.Wpf
{
    /// <summary>
    /// Interface for presenting a WPF element in a native
    /// window and controlling its lifetime. Deals with HWNDs,
    /// focus and message pump integration.
    /// </summary>
    public interface IVisualPresenter : IDisposable
    {
        /// <summary>
        /// Sets the root element to present. 
        /// </summary>
        void SetRootElement(UIElement element);

        /// <summary>
        /// Returns hWnd of the root window of this visual presenter.
        /// Generally implementer will be responsable for creating such a window.
        /// May be different from the hWnd of its parent window.
        /// </summary>
        IntPtr RootWindowHandle { get; }

        /// <summary>
        /// Returns hWnd of the window which will appear to JS to be holding
        /// the "host" iframe for this app.
        /// Generally, this should be the parent window.
        /// </summary>
        IntPtr ParentWindowHandle { get; }
    }
}
