namespace Windows.Win32.Graphics.Gdi
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal struct DEVMODEW
    {
        internal global::Windows.Win32.Graphics.Gdi.__char_32 dmDeviceName;
        internal ushort dmSpecVersion;
        internal ushort dmDriverVersion;
        internal ushort dmSize;
        internal ushort dmDriverExtra;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODE_FIELD_FLAGS dmFields;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODEW._Anonymous1_e__Union Anonymous1;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODE_COLOR dmColor;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODE_DUPLEX dmDuplex;
        internal short dmYResolution;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODE_TRUETYPE_OPTION dmTTOption;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODE_COLLATE dmCollate;
        internal global::Windows.Win32.Graphics.Gdi.__char_32 dmFormName;
        internal ushort dmLogPixels;
        internal uint dmBitsPerPel;
        internal uint dmPelsWidth;
        internal uint dmPelsHeight;
        internal global::Windows.Win32.Graphics.Gdi.DEVMODEW._Anonymous2_e__Union Anonymous2;
        internal uint dmDisplayFrequency;
        internal uint dmICMMethod;
        internal uint dmICMIntent;
        internal uint dmMediaType;
        internal uint dmDitherType;
        internal uint dmReserved1;
        internal uint dmReserved2;
        internal uint dmPanningWidth;
        internal uint dmPanningHeight;

        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
        internal struct _Anonymous1_e__Union
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::Windows.Win32.Graphics.Gdi.DEVMODEW._Anonymous1_e__Union._Anonymous1_e__Struct Anonymous1;
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::Windows.Win32.Graphics.Gdi.DEVMODEW._Anonymous1_e__Union._Anonymous2_e__Struct Anonymous2;
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
            internal struct _Anonymous1_e__Struct
            {
                internal short dmOrientation;
                internal short dmPaperSize;
                internal short dmPaperLength;
                internal short dmPaperWidth;
                internal short dmScale;
                internal short dmCopies;
                internal short dmDefaultSource;
                internal short dmPrintQuality;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
            internal struct _Anonymous2_e__Struct
            {
                internal global::Windows.Win32.Foundation.POINTL dmPosition;
                internal global::Windows.Win32.Graphics.Gdi.DEVMODE_DISPLAY_ORIENTATION dmDisplayOrientation;
                internal global::Windows.Win32.Graphics.Gdi.DEVMODE_DISPLAY_FIXED_OUTPUT dmDisplayFixedOutput;
            }
        }

        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
        internal struct _Anonymous2_e__Union
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal uint dmDisplayFlags;
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal uint dmNup;
        }
    }

    /// <include file='DEVMODE_COLLATE.xml' path='doc/member[@name="DEVMODE_COLLATE"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_COLLATE : short
    {
        /// <include file='DEVMODE_COLLATE.xml' path='doc/member[@name="DEVMODE_COLLATE.DMCOLLATE_FALSE"]/*' />
        DMCOLLATE_FALSE = 0,

        /// <include file='DEVMODE_COLLATE.xml' path='doc/member[@name="DEVMODE_COLLATE.DMCOLLATE_TRUE"]/*' />
        DMCOLLATE_TRUE = 1,
    }

    /// <include file='DEVMODE_COLOR.xml' path='doc/member[@name="DEVMODE_COLOR"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_COLOR : short
    {
        /// <include file='DEVMODE_COLOR.xml' path='doc/member[@name="DEVMODE_COLOR.DMCOLOR_MONOCHROME"]/*' />
        DMCOLOR_MONOCHROME = 1,

        /// <include file='DEVMODE_COLOR.xml' path='doc/member[@name="DEVMODE_COLOR.DMCOLOR_COLOR"]/*' />
        DMCOLOR_COLOR = 2,
    }

    /// <include file='DEVMODE_DISPLAY_FIXED_OUTPUT.xml' path='doc/member[@name="DEVMODE_DISPLAY_FIXED_OUTPUT"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_DISPLAY_FIXED_OUTPUT : uint
    {
        /// <include file='DEVMODE_DISPLAY_FIXED_OUTPUT.xml' path='doc/member[@name="DEVMODE_DISPLAY_FIXED_OUTPUT.DMDFO_DEFAULT"]/*' />
        DMDFO_DEFAULT = 0U,

        /// <include file='DEVMODE_DISPLAY_FIXED_OUTPUT.xml' path='doc/member[@name="DEVMODE_DISPLAY_FIXED_OUTPUT.DMDFO_STRETCH"]/*' />
        DMDFO_STRETCH = 1U,

        /// <include file='DEVMODE_DISPLAY_FIXED_OUTPUT.xml' path='doc/member[@name="DEVMODE_DISPLAY_FIXED_OUTPUT.DMDFO_CENTER"]/*' />
        DMDFO_CENTER = 2U,
    }

    /// <include file='DEVMODE_DISPLAY_ORIENTATION.xml' path='doc/member[@name="DEVMODE_DISPLAY_ORIENTATION"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_DISPLAY_ORIENTATION : uint
    {
        /// <include file='DEVMODE_DISPLAY_ORIENTATION.xml' path='doc/member[@name="DEVMODE_DISPLAY_ORIENTATION.DMDO_DEFAULT"]/*' />
        DMDO_DEFAULT = 0U,

        /// <include file='DEVMODE_DISPLAY_ORIENTATION.xml' path='doc/member[@name="DEVMODE_DISPLAY_ORIENTATION.DMDO_90"]/*' />
        DMDO_90 = 1U,

        /// <include file='DEVMODE_DISPLAY_ORIENTATION.xml' path='doc/member[@name="DEVMODE_DISPLAY_ORIENTATION.DMDO_180"]/*' />
        DMDO_180 = 2U,

        /// <include file='DEVMODE_DISPLAY_ORIENTATION.xml' path='doc/member[@name="DEVMODE_DISPLAY_ORIENTATION.DMDO_270"]/*' />
        DMDO_270 = 3U,
    }

    /// <include file='DEVMODE_DUPLEX.xml' path='doc/member[@name="DEVMODE_DUPLEX"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_DUPLEX : short
    {
        /// <include file='DEVMODE_DUPLEX.xml' path='doc/member[@name="DEVMODE_DUPLEX.DMDUP_SIMPLEX"]/*' />
        DMDUP_SIMPLEX = 1,

        /// <include file='DEVMODE_DUPLEX.xml' path='doc/member[@name="DEVMODE_DUPLEX.DMDUP_VERTICAL"]/*' />
        DMDUP_VERTICAL = 2,

        /// <include file='DEVMODE_DUPLEX.xml' path='doc/member[@name="DEVMODE_DUPLEX.DMDUP_HORIZONTAL"]/*' />
        DMDUP_HORIZONTAL = 3,
    }

    /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS"]/*' />
    [global::System.Flags]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_FIELD_FLAGS : uint
    {
        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_SPECVERSION"]/*' />
        DM_SPECVERSION = 0x401u,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_ORIENTATION"]/*' />
        DM_ORIENTATION = 0x00000001,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PAPERSIZE"]/*' />
        DM_PAPERSIZE = 0x00000002,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PAPERLENGTH"]/*' />
        DM_PAPERLENGTH = 0x00000004,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PAPERWIDTH"]/*' />
        DM_PAPERWIDTH = 0x00000008,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_SCALE"]/*' />
        DM_SCALE = 0x00000010,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_POSITION"]/*' />
        DM_POSITION = 0x00000020,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_NUP"]/*' />
        DM_NUP = 0x00000040,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DISPLAYORIENTATION"]/*' />
        DM_DISPLAYORIENTATION = 0x00000080,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_COPIES"]/*' />
        DM_COPIES = 0x00000100,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DEFAULTSOURCE"]/*' />
        DM_DEFAULTSOURCE = 0x00000200,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PRINTQUALITY"]/*' />
        DM_PRINTQUALITY = 0x00000400,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_COLOR"]/*' />
        DM_COLOR = 0x00000800,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DUPLEX"]/*' />
        DM_DUPLEX = 0x00001000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_YRESOLUTION"]/*' />
        DM_YRESOLUTION = 0x00002000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_TTOPTION"]/*' />
        DM_TTOPTION = 0x00004000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_COLLATE"]/*' />
        DM_COLLATE = 0x00008000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_FORMNAME"]/*' />
        DM_FORMNAME = 0x00010000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_LOGPIXELS"]/*' />
        DM_LOGPIXELS = 0x00020000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_BITSPERPEL"]/*' />
        DM_BITSPERPEL = 0x00040000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PELSWIDTH"]/*' />
        DM_PELSWIDTH = 0x00080000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PELSHEIGHT"]/*' />
        DM_PELSHEIGHT = 0x00100000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DISPLAYFLAGS"]/*' />
        DM_DISPLAYFLAGS = 0x00200000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DISPLAYFREQUENCY"]/*' />
        DM_DISPLAYFREQUENCY = 0x00400000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_ICMMETHOD"]/*' />
        DM_ICMMETHOD = 0x00800000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_ICMINTENT"]/*' />
        DM_ICMINTENT = 0x01000000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_MEDIATYPE"]/*' />
        DM_MEDIATYPE = 0x02000000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DITHERTYPE"]/*' />
        DM_DITHERTYPE = 0x04000000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PANNINGWIDTH"]/*' />
        DM_PANNINGWIDTH = 0x08000000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_PANNINGHEIGHT"]/*' />
        DM_PANNINGHEIGHT = 0x10000000,

        /// <include file='DEVMODE_FIELD_FLAGS.xml' path='doc/member[@name="DEVMODE_FIELD_FLAGS.DM_DISPLAYFIXEDOUTPUT"]/*' />
        DM_DISPLAYFIXEDOUTPUT = 0x20000000,
        DM_INTERLACED = 0x00000002,
        DM_UPDATE = 0x00000001,
        DM_COPY = 0x00000002,
        DM_PROMPT = 0x00000004,
        DM_MODIFY = 0x00000008,
        DM_IN_BUFFER = 0x00000008,
        DM_IN_PROMPT = 0x00000004,
        DM_OUT_BUFFER = 0x00000002,
        DM_OUT_DEFAULT = 0x00000001,
    }

    /// <include file='DEVMODE_TRUETYPE_OPTION.xml' path='doc/member[@name="DEVMODE_TRUETYPE_OPTION"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum DEVMODE_TRUETYPE_OPTION : short
    {
        /// <include file='DEVMODE_TRUETYPE_OPTION.xml' path='doc/member[@name="DEVMODE_TRUETYPE_OPTION.DMTT_BITMAP"]/*' />
        DMTT_BITMAP = 1,

        /// <include file='DEVMODE_TRUETYPE_OPTION.xml' path='doc/member[@name="DEVMODE_TRUETYPE_OPTION.DMTT_DOWNLOAD"]/*' />
        DMTT_DOWNLOAD = 2,

        /// <include file='DEVMODE_TRUETYPE_OPTION.xml' path='doc/member[@name="DEVMODE_TRUETYPE_OPTION.DMTT_SUBDEV"]/*' />
        DMTT_SUBDEV = 3,

        /// <include file='DEVMODE_TRUETYPE_OPTION.xml' path='doc/member[@name="DEVMODE_TRUETYPE_OPTION.DMTT_DOWNLOAD_OUTLINE"]/*' />
        DMTT_DOWNLOAD_OUTLINE = 4,
    }

    /// <include file='ENUM_DISPLAY_SETTINGS_MODE.xml' path='doc/member[@name="ENUM_DISPLAY_SETTINGS_MODE"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal enum ENUM_DISPLAY_SETTINGS_MODE : uint
    {
        /// <include file='ENUM_DISPLAY_SETTINGS_MODE.xml' path='doc/member[@name="ENUM_DISPLAY_SETTINGS_MODE.ENUM_CURRENT_SETTINGS"]/*' />
        ENUM_CURRENT_SETTINGS = unchecked((uint)(-1)),

        /// <include file='ENUM_DISPLAY_SETTINGS_MODE.xml' path='doc/member[@name="ENUM_DISPLAY_SETTINGS_MODE.ENUM_REGISTRY_SETTINGS"]/*' />
        ENUM_REGISTRY_SETTINGS = unchecked((uint)(-2)),
    }

    /// <include file='MONITORINFO.xml' path='doc/member[@name="MONITORINFO"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal struct MONITORINFO
    {
        /// <include file='MONITORINFO.xml' path='doc/member[@name="MONITORINFO.cbSize"]/*' />
        internal uint cbSize;

        /// <include file='MONITORINFO.xml' path='doc/member[@name="MONITORINFO.rcMonitor"]/*' />
        internal global::Windows.Win32.Foundation.RECT rcMonitor;

        /// <include file='MONITORINFO.xml' path='doc/member[@name="MONITORINFO.rcWork"]/*' />
        internal global::Windows.Win32.Foundation.RECT rcWork;

        /// <include file='MONITORINFO.xml' path='doc/member[@name="MONITORINFO.dwFlags"]/*' />
        internal uint dwFlags;
    }

    /// <include file='MONITORINFOEXW.xml' path='doc/member[@name="MONITORINFOEXW"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.257+d531fc70eb.RR")]
    internal struct MONITORINFOEXW
    {
        /// <include file='MONITORINFOEXW.xml' path='doc/member[@name="MONITORINFOEXW.monitorInfo"]/*' />
        internal global::Windows.Win32.Graphics.Gdi.MONITORINFO monitorInfo;

        /// <include file='MONITORINFOEXW.xml' path='doc/member[@name="MONITORINFOEXW.szDevice"]/*' />
        internal global::Windows.Win32.Graphics.Gdi.__char_32 szDevice;
    }
}
