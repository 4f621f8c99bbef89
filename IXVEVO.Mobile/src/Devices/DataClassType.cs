using System;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Data (bearer) classes of a mobile broadband connection, as bits: a network may report
    /// several. The values are those of the Windows WWAN data classes; Hspa is Hsdpa and Hsupa
    /// together. HspaPlus, Gsm and the second set of CDMA classes (the "_1" members, which the
    /// device reports for the same technologies) take bits the Windows set leaves free.
    /// </summary>
    [Flags]
    public enum DataClassType : uint
    {
        None = 0x00000000,
        Gprs = 0x00000001,
        Edge = 0x00000002,
        Umts = 0x00000004,
        Hsdpa = 0x00000008,
        Hsupa = 0x00000010,
        Hspa = Hsdpa | Hsupa,
        Lte = 0x00000020,
        HspaPlus = 0x00000040,
        Gsm = 0x00000080,
        OneXEvdo_1 = 0x00000200,
        OneXEvdoRevA_1 = 0x00000400,
        OneXEvdv_1 = 0x00000800,
        OneX3Rtt_1 = 0x00001000,
        OneXEvdoRevB_1 = 0x00002000,
        Umb_1 = 0x00004000,
        OneXRtt = 0x00010000,
        OneXEvdo = 0x00020000,
        OneXEvdoRevA = 0x00040000,
        OneXEvdv = 0x00080000,
        OneX3Rtt = 0x00100000,
        OneXEvdoRevB = 0x00200000,
        Umb = 0x00400000,
        Custom = 0x80000000
    }
}
