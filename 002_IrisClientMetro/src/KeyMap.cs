/*
 * Translates metro key codes into a Windows virtual-key code and a keyboard scancode by looking
 * them up in the static Table of TableEntry rows. GetVKey and GetScancode each scan Table from the
 * start and return one column of the first row whose metro_key equals the input, or 0 when no row
 * matches. Most rows take their vkey column from the nested WinKey constants, while letters and
 * digits reuse their key value directly. Key names a few punctuation codes, and WinKey also
 * carries the KF_ flag bits.
 */
using System.Collections.Generic;

namespace IrisClientMetro
{
    /// <summary>
    /// Holds no instance state; every member is static or a nested type.
    /// </summary>
    internal class Keymap
    {
        /// <summary>
        /// Returns win_vkey of the first Table row whose metro_key equals key, checking rows in
        /// array order, so the cost grows with the row's position. For example, 17 matches a row
        /// near the end and yields VK_LCONTROL (0xA2, 162), 65 yields 65 unchanged, and an unlisted
        /// value such as 200 yields 0.
        /// </summary>
        public static ushort GetVKey(ushort key)
        {
            foreach (TableEntry entry in Table)
            {
                if (entry.metro_key == key)
                    return entry.win_vkey;
            }
            // 0 doubles as "not found". The final (0, 0, 0) row in Table also makes a lookup of
            // key 0 return 0, so callers cannot tell the two cases apart.
            return 0; // NoKey
        }

        /// <summary>
        /// Same scan as GetVKey but returns win_scancode: 163 gives 285, and 17 gives 29, the same
        /// scancode as 162. Callers needing both values scan Table twice.
        /// </summary>
        public static ushort GetScancode(ushort key)
        {
            foreach (TableEntry entry in Table)
            {
                if (entry.metro_key == key)
                    return entry.win_scancode;
            }
            return 0; // NoKey
        }

        /// <summary>
        /// Each row is (metro key, Windows virtual key, scancode). The metro key usually equals the
        /// vkey number, as 13 does VK_RETURN, but 17, 16 and 18 (the VK_CONTROL, VK_SHIFT and
        /// VK_MENU values) map to VK_LCONTROL, VK_LSHIFT and VK_LMENU with the left-hand scancodes,
        /// and 42 maps to VK_SNAPSHOT (0x2C, 44). Several scancodes exceed 255 and carry the 0x0100
        /// bit that KF_EXTENDED names; Insert's 338, for instance, is 0x152. readonly fixes only
        /// the array reference, so writing a row changes every later lookup.
        /// </summary>
        public static readonly TableEntry[] Table = new TableEntry[] 
        {
            new TableEntry(65, 65, 30),
            new TableEntry(66, 66, 48),
            new TableEntry(67, 67, 46),
            new TableEntry(68, 68, 32),
            new TableEntry(69, 69, 18),
            new TableEntry(70, 70, 33),
            new TableEntry(71, 71, 34),
            new TableEntry(72, 72, 35),
            new TableEntry(73, 73, 23),
            new TableEntry(74, 74, 36),
            new TableEntry(75, 75, 37),
            new TableEntry(76, 76, 38),
            new TableEntry(77, 77, 50),
            new TableEntry(78, 78, 49),
            new TableEntry(79, 79, 24),
            new TableEntry(80, 80, 25),
            new TableEntry(81, 81, 16),
            new TableEntry(82, 82, 19),
            new TableEntry(83, 83, 31),
            new TableEntry(84, 84, 20),
            new TableEntry(85, 85, 22),
            new TableEntry(86, 86, 47),
            new TableEntry(87, 87, 17),
            new TableEntry(88, 88, 45),
            new TableEntry(89, 89, 21),
            new TableEntry(90, 90, 44),

            new TableEntry(49, 49, 2),
            new TableEntry(50, 50, 3),
            new TableEntry(51, 51, 4),
            new TableEntry(52, 52, 5),
            new TableEntry(53, 53, 6),
            new TableEntry(54, 54, 7),
            new TableEntry(55, 55, 8),
            new TableEntry(56, 56, 9),
            new TableEntry(57, 57, 10),
            new TableEntry(48, 48, 11),

            new TableEntry(13, Keymap.WinKey.VK_RETURN, 28),
            new TableEntry(27, Keymap.WinKey.VK_ESCAPE, 1),
            new TableEntry(8, Keymap.WinKey.VK_BACK, 14),
            new TableEntry(9, Keymap.WinKey.VK_TAB, 15),
            new TableEntry(32, Keymap.WinKey.VK_SPACE, 57),
            new TableEntry(189, Keymap.WinKey.VK_OEM_MINUS, 12),
            new TableEntry(187, Keymap.WinKey.VK_OEM_PLUS, 13),

            new TableEntry(219, Keymap.WinKey.VK_OEM_4, 26),
            new TableEntry(221, Keymap.WinKey.VK_OEM_6, 27),
            new TableEntry(220, Keymap.WinKey.VK_OEM_5, 43),
            new TableEntry(186, Keymap.WinKey.VK_OEM_1, 39),
            new TableEntry(222, Keymap.WinKey.VK_OEM_7, 40),
            new TableEntry(192, Keymap.WinKey.VK_OEM_3, 41),
            new TableEntry(188, Keymap.WinKey.VK_OEM_COMMA, 51),
            new TableEntry(190, Keymap.WinKey.VK_OEM_PERIOD, 52),
            new TableEntry(191, Keymap.WinKey.VK_OEM_2, 53),
            new TableEntry(20, Keymap.WinKey.VK_CAPITAL, 58),

            new TableEntry(112, Keymap.WinKey.VK_F1, 59),
            new TableEntry(113, Keymap.WinKey.VK_F2, 60),
            new TableEntry(114, Keymap.WinKey.VK_F3, 61),
            new TableEntry(115, Keymap.WinKey.VK_F4, 62),
            new TableEntry(116, Keymap.WinKey.VK_F5, 63),
            new TableEntry(117, Keymap.WinKey.VK_F6, 64),
            new TableEntry(118, Keymap.WinKey.VK_F7, 65),
            new TableEntry(119, Keymap.WinKey.VK_F8, 66),
            new TableEntry(120, Keymap.WinKey.VK_F9, 67),
            new TableEntry(121, Keymap.WinKey.VK_F10, 68),
            new TableEntry(122, Keymap.WinKey.VK_F11, 87),
            new TableEntry(123, Keymap.WinKey.VK_F12, 88),

            new TableEntry(42, Keymap.WinKey.VK_SNAPSHOT, 418),
            new TableEntry(145, Keymap.WinKey.VK_SCROLL, 70),
            new TableEntry(19, Keymap.WinKey.VK_PAUSE, 69),
            new TableEntry(45, Keymap.WinKey.VK_INSERT, 338),
            new TableEntry(36, Keymap.WinKey.VK_HOME, 327),
            new TableEntry(33, Keymap.WinKey.VK_PRIOR, 329),
            new TableEntry(46, Keymap.WinKey.VK_DELETE, 339),
            new TableEntry(35, Keymap.WinKey.VK_END, 335),
            new TableEntry(34, Keymap.WinKey.VK_NEXT, 337),
            new TableEntry(39, Keymap.WinKey.VK_RIGHT, 333),
            new TableEntry(37, Keymap.WinKey.VK_LEFT, 331),
            new TableEntry(40, Keymap.WinKey.VK_DOWN, 336),
            new TableEntry(38, Keymap.WinKey.VK_UP, 328),
            new TableEntry(144, Keymap.WinKey.VK_NUMLOCK, 325),
            new TableEntry(111, Keymap.WinKey.VK_DIVIDE, 309),
            new TableEntry(106, Keymap.WinKey.VK_MULTIPLY, 55),
            new TableEntry(109, Keymap.WinKey.VK_SUBTRACT, 74),
            new TableEntry(107, Keymap.WinKey.VK_ADD, 78),

            new TableEntry(97, Keymap.WinKey.VK_NUMPAD1, 79),
            new TableEntry(98, Keymap.WinKey.VK_NUMPAD2, 80),
            new TableEntry(99, Keymap.WinKey.VK_NUMPAD3, 81),
            new TableEntry(100, Keymap.WinKey.VK_NUMPAD4, 75),
            new TableEntry(101, Keymap.WinKey.VK_NUMPAD5, 76),
            new TableEntry(102, Keymap.WinKey.VK_NUMPAD6, 77),
            new TableEntry(103, Keymap.WinKey.VK_NUMPAD7, 71),
            new TableEntry(104, Keymap.WinKey.VK_NUMPAD8, 72),
            new TableEntry(105, Keymap.WinKey.VK_NUMPAD9, 73),
            new TableEntry(96, Keymap.WinKey.VK_NUMPAD0, 82),
            new TableEntry(110, Keymap.WinKey.VK_DECIMAL, 83),

            new TableEntry(93, Keymap.WinKey.VK_APPS, 349),
            new TableEntry(162, Keymap.WinKey.VK_LCONTROL, 29),
            new TableEntry(160, Keymap.WinKey.VK_LSHIFT, 42),
            new TableEntry(164, Keymap.WinKey.VK_LMENU, 56),
            new TableEntry(91, Keymap.WinKey.VK_LWIN, 347),
            new TableEntry(163, Keymap.WinKey.VK_RCONTROL, 285),
            new TableEntry(161, Keymap.WinKey.VK_RSHIFT, 54),
            new TableEntry(165, Keymap.WinKey.VK_RMENU, 312),
            new TableEntry(92, Keymap.WinKey.VK_RWIN, 348),

            new TableEntry(17, Keymap.WinKey.VK_LCONTROL, 29),
            new TableEntry(16, Keymap.WinKey.VK_LSHIFT, 42),
            new TableEntry(18, Keymap.WinKey.VK_LMENU, 56),
            new TableEntry(0, 0, 0)
        };

        /// <summary>
        /// Immutable row of Table; the constructor is the only place the three fields are set. The
        /// default value of this struct is all zeros, the same as Table's last row.
        /// </summary>
        public struct TableEntry
        {
            /// <summary>
            /// Lookup key, matched by exact equality in GetVKey and GetScancode.
            /// </summary>
            public readonly ushort metro_key;
            /// <summary>
            /// Value returned by GetVKey. Rows take it from WinKey constants or, for letters and
            /// digits, use the same number as metro_key.
            /// </summary>
            public readonly ushort win_vkey;
            /// <summary>
            /// Value returned by GetScancode. It is a ushort because some rows need more than eight
            /// bits, such as 418 or 349.
            /// </summary>
            public readonly ushort win_scancode;

            public TableEntry(ushort key, ushort vkey, ushort scancode)
            {
                metro_key = key;
                win_vkey = vkey;
                win_scancode = scancode;
            }
        }

        /// <summary>
        /// Named codes for the punctuation rows of Table. Each value equals the metro_key of a row,
        /// so Key.Comma (188) looks up VK_OEM_COMMA and scancode 51.
        /// </summary>
        public static class Key
        {
            // punctuation keys
            public const ushort Semicolon = 186;
            public const ushort Equal = 187;
            public const ushort Comma = 188;
            public const ushort Minus = 189;
            public const ushort Period = 190;
            public const ushort Slash = 191;
            public const ushort Grave = 192;
            public const ushort Leftbracket = 219;
            public const ushort Backslash = 220;
            public const ushort Rightbracket = 221;
            public const ushort Apostrophe = 222;
        }

        /// <summary>
        /// Windows keyboard constants, typed as ushort so they fit TableEntry's columns without
        /// casts. Several names share a value, so a code cannot be turned back into a single name.
        /// </summary>
        public static class WinKey
        {
            /// <summary>
            /// Bit flags rather than key codes. Each sets one bit above the low byte, so they can
            /// be ORed with each other and with an eight-bit code. 0x0100 is the bit found in
            /// Table's larger scancodes, such as 285 = 0x11D.
            /// </summary>
            public const ushort KF_EXTENDED = 0x0100;
            public const ushort KF_DLGMODE = 0x0800;
            public const ushort KF_MENUMODE = 0x1000;
            public const ushort KF_ALTDOWN = 0x2000;
            public const ushort KF_REPEAT = 0x4000;
            public const ushort KF_UP = 0x8000;

            /*
            * Virtual Keys, Standard Set
            */
            public const ushort VK_LBUTTON = 0x01;
            /// <summary>
            /// Mouse buttons share this numbering with keys, but no Table row returns 1 to 6.
            /// </summary>
            public const ushort VK_RBUTTON = 0x02;
            public const ushort VK_CANCEL = 0x03;
            public const ushort VK_MBUTTON = 0x04;    /* NOT contiguous with L & RBUTTON */

            public const ushort VK_XBUTTON1 = 0x05;    /* NOT contiguous with L & RBUTTON */
            public const ushort VK_XBUTTON2 = 0x06;    /* NOT contiguous with L & RBUTTON */

            /*
            * 0x07 : unassigned
            */

            public const ushort VK_BACK = 0x08;
            public const ushort VK_TAB = 0x09;
            /*
            * 0x0A - 0x0B : reserved
            */
            public const ushort VK_CLEAR = 0x0C;
            public const ushort VK_RETURN = 0x0D;

            /// <summary>
            /// Generic Shift, Ctrl and Alt. Table never returns these three, because metro codes
            /// 16, 17 and 18 map to VK_LSHIFT, VK_LCONTROL and VK_LMENU instead.
            /// </summary>
            public const ushort VK_SHIFT = 0x10;
            public const ushort VK_CONTROL = 0x11;
            public const ushort VK_MENU = 0x12;
            public const ushort VK_PAUSE = 0x13;
            public const ushort VK_CAPITAL = 0x14;

            /// <summary>
            /// VK_KANA, VK_HANGEUL and VK_HANGUL all equal 0x15, and VK_HANJA and VK_KANJI both
            /// equal 0x19. A C# switch cannot have a separate case for each of these names, since
            /// duplicate case values do not compile.
            /// </summary>
            public const ushort VK_KANA = 0x15;
            public const ushort VK_HANGEUL = 0x15; /* old name - should be here for compatibility */
            public const ushort VK_HANGUL = 0x15;
            public const ushort VK_JUNJA = 0x17;
            public const ushort VK_FINAL = 0x18;
            public const ushort VK_HANJA = 0x19;
            public const ushort VK_KANJI = 0x19;

            public const ushort VK_ESCAPE = 0x1B;

            public const ushort VK_CONVERT = 0x1C;
            public const ushort VK_NONCONVERT = 0x1D;
            public const ushort VK_ACCEPT = 0x1E;
            public const ushort VK_MODECHANGE = 0x1F;

            /// <summary>
            /// Space through VK_DOWN are consecutive, and Table maps metro codes 32 to 40 onto the
            /// same numbers one for one.
            /// </summary>
            public const ushort VK_SPACE = 0x20;
            public const ushort VK_PRIOR = 0x21;
            public const ushort VK_NEXT = 0x22;
            public const ushort VK_END = 0x23;
            public const ushort VK_HOME = 0x24;
            public const ushort VK_LEFT = 0x25;
            public const ushort VK_UP = 0x26;
            public const ushort VK_RIGHT = 0x27;
            public const ushort VK_DOWN = 0x28;
            public const ushort VK_SELECT = 0x29;
            public const ushort VK_PRINT = 0x2A;
            public const ushort VK_EXECUTE = 0x2B;
            /// <summary>
            /// Its Table row gives scancode 418 (0x1A2), one of the values with the 0x0100 bit set.
            /// </summary>
            public const ushort VK_SNAPSHOT = 0x2C;
            public const ushort VK_INSERT = 0x2D;
            public const ushort VK_DELETE = 0x2E;
            public const ushort VK_HELP = 0x2F;
            //
            // VK_0 - VK_9 are the same as ASCII '0' - '9' (0x30 - 0x39)
            // 0x3A - 0x40 : unassigned
            // VK_A - VK_Z are the same as ASCII 'A' - 'Z' (0x41 - 0x5A)
            //

            public const ushort VK_LWIN = 0x5B;
            public const ushort VK_RWIN = 0x5C;
            public const ushort VK_APPS = 0x5D;

            /*
            * 0x5E : reserved
            */

            public const ushort VK_SLEEP = 0x5F;

            /// <summary>
            /// 0x60 to 0x69 follow digit order, so VK_NUMPAD0 + n is the code for numpad digit n.
            /// Table's scancodes for them are not in that order: numpad 7 is 71 and numpad 1 is 79.
            /// </summary>
            public const ushort VK_NUMPAD0 = 0x60;
            public const ushort VK_NUMPAD1 = 0x61;
            public const ushort VK_NUMPAD2 = 0x62;
            public const ushort VK_NUMPAD3 = 0x63;
            public const ushort VK_NUMPAD4 = 0x64;
            public const ushort VK_NUMPAD5 = 0x65;
            public const ushort VK_NUMPAD6 = 0x66;
            public const ushort VK_NUMPAD7 = 0x67;
            public const ushort VK_NUMPAD8 = 0x68;
            public const ushort VK_NUMPAD9 = 0x69;
            public const ushort VK_MULTIPLY = 0x6A;
            public const ushort VK_ADD = 0x6B;
            public const ushort VK_SEPARATOR = 0x6C;
            public const ushort VK_SUBTRACT = 0x6D;
            public const ushort VK_DECIMAL = 0x6E;
            public const ushort VK_DIVIDE = 0x6F;
            /// <summary>
            /// F1 to F24 are contiguous from 0x70, so VK_F1 + n - 1 gives Fn. Table covers only F1
            /// to F12, and F11 and F12 jump to scancodes 87 and 88 after F10's 68.
            /// </summary>
            public const ushort VK_F1 = 0x70;
            public const ushort VK_F2 = 0x71;
            public const ushort VK_F3 = 0x72;
            public const ushort VK_F4 = 0x73;
            public const ushort VK_F5 = 0x74;
            public const ushort VK_F6 = 0x75;
            public const ushort VK_F7 = 0x76;
            public const ushort VK_F8 = 0x77;
            public const ushort VK_F9 = 0x78;
            public const ushort VK_F10 = 0x79;
            public const ushort VK_F11 = 0x7A;
            public const ushort VK_F12 = 0x7B;
            public const ushort VK_F13 = 0x7C;
            public const ushort VK_F14 = 0x7D;
            public const ushort VK_F15 = 0x7E;
            public const ushort VK_F16 = 0x7F;
            public const ushort VK_F17 = 0x80;
            public const ushort VK_F18 = 0x81;
            public const ushort VK_F19 = 0x82;
            public const ushort VK_F20 = 0x83;
            public const ushort VK_F21 = 0x84;
            public const ushort VK_F22 = 0x85;
            public const ushort VK_F23 = 0x86;
            public const ushort VK_F24 = 0x87;

            /*
            * 0x88 - 0x8F : unassigned
            */

            public const ushort VK_NUMLOCK = 0x90;
            public const ushort VK_SCROLL = 0x91;

            /*
            * NEC PC-9800 kbd definitions
            */
            public const ushort VK_OEM_NEC_EQUAL = 0x92;   // '=' key on numpad

            /*
            * Fujitsu/OASYS kbd definitions
            */
            public const ushort VK_OEM_FJ_JISHO = 0x92;   // 'Dictionary' key
            /// <summary>
            /// Same value, 0x92, as VK_OEM_NEC_EQUAL above.
            /// </summary>
            public const ushort VK_OEM_FJ_MASSHOU = 0x93;   // 'Unregister word' key
            public const ushort VK_OEM_FJ_TOUROKU = 0x94;   // 'Register word' key
            public const ushort VK_OEM_FJ_LOYA = 0x95;   // 'Left OYAYUBI' key
            public const ushort VK_OEM_FJ_ROYA = 0x96;   // 'Right OYAYUBI' key

            /*
            * 0x97 - 0x9F : unassigned
            */

            /*
            * VK_L* & VK_R* - left and right Alt, Ctrl and Shift virtual keys.
            * Used only as parameters to GetAsyncKeyState() and GetKeyState().
            * No other API or message will distinguish left and right keys in this way.
            */
            public const ushort VK_LSHIFT = 0xA0;
            /// <summary>
            /// Table returns these left/right codes for both sides of Shift, Ctrl and Alt. The
            /// right-hand Ctrl and Alt rows carry scancodes 285 and 312, which have the 0x0100 bit,
            /// while right Shift's 54 does not.
            /// </summary>
            public const ushort VK_RSHIFT = 0xA1;
            public const ushort VK_LCONTROL = 0xA2;
            public const ushort VK_RCONTROL = 0xA3;
            public const ushort VK_LMENU = 0xA4;
            public const ushort VK_RMENU = 0xA5;

            /// <summary>
            /// Browser, volume, media and launch keys from 0xA6 to 0xB7 have no Table row, so
            /// GetVKey cannot produce them.
            /// </summary>
            public const ushort VK_BROWSER_BACK = 0xA6;
            public const ushort VK_BROWSER_FORWARD = 0xA7;
            public const ushort VK_BROWSER_REFRESH = 0xA8;
            public const ushort VK_BROWSER_STOP = 0xA9;
            public const ushort VK_BROWSER_SEARCH = 0xAA;
            public const ushort VK_BROWSER_FAVORITES = 0xAB;
            public const ushort VK_BROWSER_HOME = 0xAC;

            public const ushort VK_VOLUME_MUTE = 0xAD;
            public const ushort VK_VOLUME_DOWN = 0xAE;
            public const ushort VK_VOLUME_UP = 0xAF;
            public const ushort VK_MEDIA_NEXT_TRACK = 0xB0;
            public const ushort VK_MEDIA_PREV_TRACK = 0xB1;
            public const ushort VK_MEDIA_STOP = 0xB2;
            public const ushort VK_MEDIA_PLAY_PAUSE = 0xB3;
            public const ushort VK_LAUNCH_MAIL = 0xB4;
            public const ushort VK_LAUNCH_MEDIA_SELECT = 0xB5;
            public const ushort VK_LAUNCH_APP1 = 0xB6;
            public const ushort VK_LAUNCH_APP2 = 0xB7;


            /*
            * 0xB8 - 0xB9 : reserved
            */

            public const ushort VK_OEM_1 = 0xBA;   // ';:' for US
            /// <summary>
            /// These match Key constants numerically; VK_OEM_PLUS and Key.Equal are both 187.
            /// </summary>
            public const ushort VK_OEM_PLUS = 0xBB;   // '+' any country
            public const ushort VK_OEM_COMMA = 0xBC;   // ',' any country
            public const ushort VK_OEM_MINUS = 0xBD;   // '-' any country
            public const ushort VK_OEM_PERIOD = 0xBE;   // '.' any country
            public const ushort VK_OEM_2 = 0xBF;   // '/?' for US
            public const ushort VK_OEM_3 = 0xC0;   // '`~' for US

            /*
            * 0xC1 - 0xD7 : reserved
            */

            /*
            * 0xD8 - 0xDA : unassigned
            */

            public const ushort VK_OEM_4 = 0xDB;  //  '[{' for US
            /// <summary>
            /// VK_OEM_4 to VK_OEM_7 are the Table rows for 219 to 222, the same values as
            /// Key.Leftbracket through Key.Apostrophe. VK_OEM_8 has no row.
            /// </summary>
            public const ushort VK_OEM_5 = 0xDC;  //  '\|' for US
            public const ushort VK_OEM_6 = 0xDD;  //  ']}' for US
            public const ushort VK_OEM_7 = 0xDE;  //  ''"' for US
            public const ushort VK_OEM_8 = 0xDF;

            /*
            * 0xE0 : reserved
            */

            /*
            * Various extended or enhanced keyboards
            */
            public const ushort VK_OEM_AX = 0xE1;  //  'AX' key on Japanese AX kbd
            /// <summary>
            /// Codes from here up have no Table row, and GetVKey never returns anything above
            /// VK_OEM_7 (0xDE).
            /// </summary>
            public const ushort VK_OEM_102 = 0xE2;  //  "<>" or "\|" on RT 102-key kbd.
            public const ushort VK_ICO_HELP = 0xE3;  //  Help key on ICO
            public const ushort VK_ICO_00 = 0xE4;  //  00 key on ICO

            public const ushort VK_PROCESSKEY = 0xE5;

            public const ushort VK_ICO_CLEAR = 0xE6;


            public const ushort VK_PACKET = 0xE7;

            /*
            * 0xE8 : unassigned
            */


            /*
            * nokia/ericsson definitions
            */
            public const ushort VK_OEM_RESET = 0xE9;
            public const ushort VK_OEM_JUMP = 0xEA;
            public const ushort VK_OEM_PA1 = 0xEB;
            public const ushort VK_OEM_PA2 = 0xEC;
            public const ushort VK_OEM_PA3 = 0xED;
            public const ushort VK_OEM_WSCTRL = 0xEE;
            public const ushort VK_OEM_CUSEL = 0xEF;
            public const ushort VK_OEM_ATTN = 0xF0;
            public const ushort VK_OEM_FINISH = 0xF1;
            public const ushort VK_OEM_COPY = 0xF2;
            public const ushort VK_OEM_AUTO = 0xF3;
            public const ushort VK_OEM_ENLW = 0xF4;
            public const ushort VK_OEM_BACKTAB = 0xF5;

            public const ushort VK_ATTN = 0xF6;
            public const ushort VK_CRSEL = 0xF7;
            public const ushort VK_EXSEL = 0xF8;
            public const ushort VK_EREOF = 0xF9;
            public const ushort VK_PLAY = 0xFA;
            public const ushort VK_ZOOM = 0xFB;
            public const ushort VK_NONAME = 0xFC;
            public const ushort VK_PA1 = 0xFD;
            public const ushort VK_OEM_CLEAR = 0xFE;
        }
    }
}
