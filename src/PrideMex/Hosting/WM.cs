/*
 * Maps window-message names to numeric values; the low entries match standard Win32 codes, while
 * entries above APP (32768) are application-defined, e.g. DOTNETAPP_SHUTDOWN is APP plus 10000.
 */
namespace PrideMex.Hosting
{
    public enum WM
    {
        SETFOCUS = 7,
        COPYDATA = 74,
        KEYDOWN = 256,
        KEYUP = 257,
        CHAR = 258,
        LBUTTONDOWN = 513,
        RBUTTONUP = 517,
        APP = 32768,
        PAINT = 15,
        SHOWBLPCARET = 33471,
        DOTNETAPP_SHUTDOWN = 42768,
        KEYDOWN_NOTIFY = 42770,
        KEYUP_NOTIFY = 42771,
        CHAR_NOTIFY = 42772,
        LBUTTONDOWN_NOTIFY = 42773,
        RBUTTONUP_NOTIFY = 42774,
        TABOUT_NOTIFY = 42775,
        KEYPREVIEW_NOTIFY = 42776,
        REQUEST_TO_LET_CONTROLS_HANDLE_NAVIGATION = 42778,
        SC_SETFOCUS = 42868,
        SC_CHECKMENUNUMBER = 42869,
        RESPONSE_TO_LET_CONTROLS_HANDLE_NAVIGATION = 42871
    }
}
