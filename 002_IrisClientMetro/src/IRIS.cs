namespace IrisClientMetro
{
	/// <summary>
	/// Protocol constants shared with the server. Nearly every value here goes over the wire or is
	/// compared with one from the server, so renumbering or retyping any of them changes the
	/// protocol, not just this client.
	/// </summary>
	public class IRIS
	{
		/// <summary>
		/// Size in bytes of a command message. It is an int so it can be used directly as a buffer
		/// length.
		/// </summary>
		public const int RES_SIZE_OF_CMDMSG	=52;
    
		// APP //
		// Use for : Annotation_APP_ACtion_Type
		public const uint ANNOTATION_APP_ACT_HELP					=0x00;
		public const uint ANNOTATION_APP_ACT_KEYBOARD			=0x01;
		public const uint ANNOTATION_APP_ACT_SNAPSHOT_SUCCESS	=0x02;
		public const uint ANNOTATION_APP_ACT_SWITCHMODE			=0x03;
		public const uint ANNOTATION_APP_ACT_MOUSE_EVENT		=0x04;
		public const uint ANNOTATION_APP_ACT_TOOLBARPOS      =0x05;
		public const uint ANNOTATION_APP_ACT_SETTOOLTYPE     =0x06;
		public const uint ANNOTATION_APP_ACT_KEYBOARD_EVENT     =0x07;
		public const uint ANNOTATION_APP_ACT_SHADE    	      =0x08;
		public const uint ANNOTATION_APP_ACT_SPOTLIGHT       =0x09;
		/// <summary>
		/// Paired with ANNOTATION_CLIENT_ACT_PAGEUP (0x20) and PAGEDOWN (0x21). The app sends this
		/// one code, and the client replies with one of the two.
		/// </summary>
		public const uint ANNOTATION_APP_ACT_PAGE_BUTTON   =0x0A;//PowerPoint page flipping, corresponding to ANN_CLIENT_ACT_PAGEUP(32) & ANN_CLIENT_ACT_PAGEDOWN(33)
		public const uint ANNOTATION_APP_ACT_UNDEFINED					=0xFFFF;
		// CLIENT //
		// Use for : Annotation_Client_ACtion_Type
		public const uint ANNOTATION_CLIENT_ACT_SWITCHMODE		=0x00;
		public const uint ANNOTATION_CLIENT_ACT_MOUSEEVENT		=0x01;
		public const uint ANNOTATION_CLIENT_ACT_KEYBOARDEVENT	=0x02;
		public const uint ANNOTATION_CLIENT_ACT_POINTARRAY		=0x03;
		public const uint ANNOTATION_CLIENT_ACT_MOVTTOOLBAREND	=0x04;
		/// <summary>
		/// Client action codes are not contiguous. They jump from 0x04 to 0x20 and then to 0x51, so
		/// they cannot be used as an array index.
		/// </summary>
		public const uint ANNOTATION_CLIENT_ACT_PAGEUP			= 0x20;
		public const uint ANNOTATION_CLIENT_ACT_PAGEDOWN		= 0x21;
		public const uint ANNOTATION_CLIENT_ACT_TOGGLETOOLBAR	= 0x22;
		public const uint ANNOTATION_CLIENT_ACT_SETTOOLTYPE	= 0x51;
		public const uint ANNOTATION_CLIENT_ACT_TOOLBARREDO	=0x52;
		public const uint ANNOTATION_CLIENT_ACT_TOOLBARUNDO	=0x53;
		public const uint ANNOTATION_CLIENT_ACT_TOOLBARSNAPSHOT= 0x54;
		public const uint ANNOTATION_CLIENT_ACT_TOOLBARGALLERY	= 0x55;
		public const uint ANNOTATION_CLIENT_ACT_LOADSNAPSHOT	= 0x56;
		public const uint ANNOTATION_CLIENT_ACT_LEAVESNAPSHOTMODE = 0x57;
		public const uint ANNOTATION_CLIENT_ACT_CLEARALL		=0x58;
		public const uint ANNOTATION_CLIENT_ACT_SPOTLIGHTPINCH	=0x59;
		public const uint ANNOTATION_CLIENT_ACT_FILETRANSFER	=0x60;
		public const uint ANNOTATION_CLIENT_ACT_AUTOCLEAR	    =0x61;
		public const uint ANNOTATION_CLIENT_ACT_UNDEFINED		=0xFFFF;
		

		// ANNOTATION2 //
		// WPARAM_ANN2_ACT //
		public const uint WPARAM_ANN2_ACT_SWITCHMODE			= 0;
		public const uint WPARAM_ANN2_ACT_SETDRAWTYPE			= 1;
		public const uint WPARAM_ANN2_ACT_AUTOCLEAR			= 2;
		public const uint WPARAM_ANN2_ACT_OP_PAGE				= 16;
		public const uint WPARAM_ANN2_ACT_OP_REDOUNDO			= 17;
		public const uint WPARAM_ANN2_ACT_OP_SAVE				= 18;
		public const uint WPARAM_ANN2_ACT_OP_CLEARALL			= 19;
		public const uint WPARAM_ANN2_ACT_OP_OOBEPAGE			= 20;
		public const uint WPARAM_ANN2_ACT_OP_VIDEORECORDING	= 21;

		/// <summary>
		/// These codes sit just below WPARAM_ANN2_ACT_MAX, away from the small operation codes that
		/// start at 0 and 16.
		/// </summary>
		public const uint WPARAM_ANN2_ACT_SPOTLIGHTPINCH		= 61435; //0xEFFB
		public const uint WPARAM_ANN2_ACT_FILETRANSFER			= 61436; //0xEFFC
		public const uint WPARAM_ANN2_ACT_MOUSEEVENT			= 61437; //0xEFFD
		public const uint WPARAM_ANN2_ACT_KEYBOARDEVENT		= 61438; //0xEFFE
		/// <summary>
		/// Upper bound of the action range. Together with the small codes above it, it brackets the
		/// values an ANN2 action can take.
		/// </summary>
		public const uint WPARAM_ANN2_ACT_MAX					= 61439; //0xEFFF

		/// <summary>
		/// Marks an action that is not set. It is the same value as the other UNDEFINED and NULL
		/// codes in this file.
		/// </summary>
		public const uint WPARAM_ANN2_ACT_UNDEFINED			= 0xFFFF;

		/// <summary>
		/// Bit 15 marks a reply. An ack code is the action code ORed with this bit, so SETDRAWTYPE
		/// (1) is acknowledged as 0x8001 and OP_PAGE (16) as 0x8010.
		/// </summary>
		public const uint WPARAM_ANN2_ACT_RESPONSE				=0x8000;
		public const uint WPARAM_ANN2_ACT_MASK					=0xEFFF;

		// WPARAM_ANN2_ACT_ACK  WPARAM_ANN2_ACT|WPARAM_ANN2_ACT_RESPONSE //
		public const uint WPARAM_ANN2_ACT_SWITCHMODE_ACK		= WPARAM_ANN2_ACT_SWITCHMODE|WPARAM_ANN2_ACT_RESPONSE;					
		public const uint WPARAM_ANN2_ACT_SETDRAWTYPE_ACK		= WPARAM_ANN2_ACT_SETDRAWTYPE|WPARAM_ANN2_ACT_RESPONSE;					
		public const uint WPARAM_ANN2_ACT_OP_PAGE_ACK			= WPARAM_ANN2_ACT_OP_PAGE|WPARAM_ANN2_ACT_RESPONSE;						
		public const uint WPARAM_ANN2_ACT_OP_REDOUNDO_ACK		= WPARAM_ANN2_ACT_OP_REDOUNDO|WPARAM_ANN2_ACT_RESPONSE;					
		public const uint WPARAM_ANN2_ACT_OP_SAVE_ACK			= WPARAM_ANN2_ACT_OP_SAVE|WPARAM_ANN2_ACT_RESPONSE;						
		public const uint WPARAM_ANN2_ACT_OP_CLEARALL_ACK		= WPARAM_ANN2_ACT_OP_CLEARALL|WPARAM_ANN2_ACT_RESPONSE;					
		public const uint WPARAM_ANN2_ACT_OP_OOBEPAGE_ACK		= WPARAM_ANN2_ACT_OP_OOBEPAGE|WPARAM_ANN2_ACT_RESPONSE;					
		public const uint WPARAM_ANN2_ACT_OP_VIDEORECORDING_ACK= WPARAM_ANN2_ACT_OP_VIDEORECORDING|WPARAM_ANN2_ACT_RESPONSE;	

		public const uint WPARAM_ANN2_ACT_SPOTLIGHTPINCH_ACK	= WPARAM_ANN2_ACT_SPOTLIGHTPINCH|WPARAM_ANN2_ACT_RESPONSE;				
		public const uint WPARAM_ANN2_ACT_FILETRANSFER_ACK		= WPARAM_ANN2_ACT_FILETRANSFER|WPARAM_ANN2_ACT_RESPONSE;				
		public const uint WPARAM_ANN2_ACT_MOUSEEVENT_ACK		= WPARAM_ANN2_ACT_MOUSEEVENT|WPARAM_ANN2_ACT_RESPONSE;					
		public const uint WPARAM_ANN2_ACT_KEYBOARDEVENT_ACK	= WPARAM_ANN2_ACT_KEYBOARDEVENT|WPARAM_ANN2_ACT_RESPONSE;				
		public const uint WPARAM_ANN2_ACT_UNDEFINED_ACK		= WPARAM_ANN2_ACT_UNDEFINED|WPARAM_ANN2_ACT_RESPONSE;					



		// LPARAM_ANN2 //
		public const uint LPARAM_ANN2_MODE_ANNO		=0;
		public const uint LPARAM_ANN2_MODE_FLIPCHART	=1;
		public const uint LPARAM_ANN2_MODE_GALLERY		=2;
		public const uint LPARAM_ANN2_MODE_SPOTLIGHT	=3;
		public const uint LPARAM_ANN2_MODE_COVER		=4;
		public const uint LPARAM_ANN2_MODE_MSGBOX		=5;

		public const uint LPARAM_ANN2_DRAWTYPE_PENCIL		=0;
		public const uint LPARAM_ANN2_DRAWTYPE_HPEN		=1;
		public const uint LPARAM_ANN2_DRAWTYPE_ERASER		=2;
		public const uint LPARAM_ANN2_DRAWTYPE_RECTANGLE	=3;
		public const uint LPARAM_ANN2_DRAWTYPE_ELLIPSE		=4;
		public const uint LPARAM_ANN2_DRAWTYPE_TEXT		=5;
		public const uint LPARAM_ANN2_DRAWTYPE_STAMP		=6;
		public const uint LPARAM_ANN2_DRAWTYPE_LINE		=7;
		public const uint LPARAM_ANN2_DRAWTYPE_OTHERS		=8;
		public const uint LPARAM_ANN2_DRAWTYPE_LASERPOINT	=9;
		/// <summary>
		/// A draw type that is not set. Valid draw types run from 0 to 9.
		/// </summary>
		public const uint LPARAM_ANN2_DRAWTYPE_NULL		=0xFFFF;

		public const uint LPARAM_ANN2_PAGE_DISABLE	=0;
		public const uint LPARAM_ANN2_PAGE_ENABLE	=1;
		public const uint LPARAM_ANN2_PAGE_UP		=2;
		public const uint LPARAM_ANN2_PAGE_DOWN	=3;

		public const uint LPARAM_ANN2_DO_NULL	=0;
		public const uint LPARAM_ANN2_DO_UNDO	=1;
		public const uint LPARAM_ANN2_DO_REDO	=2;

		public const uint LPARAM_ANN2_SAVE_NULL		=0;
		public const uint LPARAM_ANN2_SAVE_SNAPSHOT	=1;
		public const uint LPARAM_ANN2_SAVE_GALLERY		=2;

		public const uint LPARAM_ANN2_OP_NULL			=0;
		public const uint LPARAM_ANN2_OP_PPTPAGE		=1;
		public const uint LPARAM_ANN2_OP_KEYNOTEPAGE	=2;


		public const uint MODE_TOOLBAR_NULL				= 0;
		public const uint MODE_TOOLBAR_MAIN				= 1;
		public const uint MODE_TOOLBAR_GALLERY				= 2;
		public const uint MODE_TOOLBAR_GALLERY_READONLY	= 3;
		public const uint MODE_TOOLBAR_MAIN_READONLY		= 4;

		public const uint DRAW_SUBTYPE_STAMP_NULL		= 0;
		public const uint DRAW_SUBTYPE_STAMP_CHECK		= 1;
		public const uint DRAW_SUBTYPE_STAMP_HEART		= 2;
		public const uint DRAW_SUBTYPE_STAMP_POINTER	= 3;
		public const uint DRAW_SUBTYPE_STAMP_SMILE		= 4;
		public const uint DRAW_SUBTYPE_STAMP_STAR		= 5;
		public const uint DRAW_SUBTYPE_STAMP_X			= 6;
		/// <summary>
		/// A count, not a stamp. Real stamps are 1 to 6, so this is the bound for loops over stamps
		/// and the size of tables indexed by stamp.
		/// </summary>
		public const uint DRAW_SUBTYPE_STAMP_COUNT		= 7;

		public const uint DRAW_SUBTYPE_LINE_NULL		= 0;
		public const uint DRAW_SUBTYPE_LINE_SOLID		= 1;
		public const uint DRAW_SUBTYPE_LINE_END_ARROW	= 2;
		/// <summary>
		/// A count, not a line style. Valid styles are 1 and 2.
		/// </summary>
		public const uint DRAW_SUBTYPE_LINE_COUNT		= 3;

		public const uint	DRAW_SIZE_NULL	     =0;
		/// <summary>
		/// Dot sizes are this flag ORed with the dot number, so DOT3 = 0x8000 | 3 = 0x8003. Masking
		/// with 0x7FFF gives back 1 to 4 for picking the matching DOTn width below.
		/// </summary>
		public const uint	DRAW_SIZE_USEDOT	 =0x8000;
		public const uint	DRAW_SIZE_DOT1	     =0x8001;
		public const uint	DRAW_SIZE_DOT2	     =0x8002;
		public const uint	DRAW_SIZE_DOT3	     =0x8003;
		public const uint	DRAW_SIZE_DOT4	     =0x8004;
		public const uint	DRAW_SIZE_MAX	     =0xFFFF;

		public const uint PINCH_START	=0;
		public const uint PINCH_MOVE	=1;
		public const uint PINCH_END	=2;

		public const uint ANNOTATION_SHARE_NONE		= 0;
		public const uint ANNOTATION_SHARE_EMAIL		= 1;
		public const uint ANNOTATION_SHARE_FACEBOOK	= 2;
		public const uint ANNOTATION_SHARE_DROPBOX		= 3;
		public const uint ANNOTATION_SHARE_STRING		= 4;
		// autocolor pen size define
		public const double DOT1_PEN_WT		=0.002;
		public const double DOT2_PEN_WT		=0.005;
		public const double DOT3_PEN_WT		=0.010;
		public const double DOT4_PEN_WT		=0.020;

		public const double DOT1_HPEN_WT		=0.010;
		public const double DOT2_HPEN_WT		=0.015;
		public const double DOT3_HPEN_WT		=0.025;
		public const double DOT4_HPEN_WT		=0.035;

		public const double DOT1_RECTANGLE_WT	=0.002;
		public const double DOT2_RECTANGLE_WT	=0.005;
		public const double DOT3_RECTANGLE_WT	=0.010;
		public const double DOT4_RECTANGLE_WT	=0.020;

		public const double DOT1_ELLIPSE_WT	=0.002;
		public const double DOT2_ELLIPSE_WT	=0.005;
		public const double DOT3_ELLIPSE_WT	=0.010;
		public const double DOT4_ELLIPSE_WT	=0.020;

		public const double DOT1_LINE_WT		=0.002;
		public const double DOT2_LINE_WT		=0.005;
		public const double DOT3_LINE_WT		=0.010;
		public const double DOT4_LINE_WT		=0.020;

		/// <summary>
		/// The eraser is wider than the pen at every size. DOT4 is 0.100 here against 0.020 for the
		/// pen.
		/// </summary>
		public const double DOT1_ERASER_WT		=0.005;
		public const double DOT2_ERASER_WT		=0.020;
		public const double DOT3_ERASER_WT		=0.050;
		public const double DOT4_ERASER_WT		=0.100;

		public const double DOT1_TEXT_WT		=0.025;
		public const double DOT2_TEXT_WT		=0.050;
		public const double DOT3_TEXT_WT		=0.075;
		public const double DOT4_TEXT_WT		=0.100;
		
		 // autocolor argb define
		public const uint ARGB_BLACK	= 0xFF000000;
		public const uint ARGB_YELLOW	= 0xFFFFC600;
		public const uint ARGB_BLUE	= 0xFF0090FF;
		public const uint ARGB_GREEN	= 0xFF87D500;
		public const uint ARGB_RED	    = 0xFFDC0000;
		public const uint ARGB_WHITE	= 0xFFFFFFFF;// will not use, keep for compatible

		/// <summary>
		/// Highlighter colours use alpha 0x80, so they are about half transparent. For example,
		/// RED_HL = 0x00FF0000 | 0x80000000 = 0x80FF0000.
		/// </summary>
		public const uint ARBG_PURPLE_HL	= 0x00F800FB|0x80000000;
		public const uint ARBG_YELLOW_HL	= 0x00F6FF00|0x80000000;
		public const uint ARBG_BLUE_HL		= 0x0000E4FF|0x80000000;
		public const uint ARBG_GREEN_HL	= 0x005CFF23|0x80000000;
		public const uint ARBG_RED_HL	    = 0x00FF0000|0x80000000;


		/// <summary>
		/// These are fixed field lengths in characters or bytes. Strings longer than this do not
		/// fit the field.
		/// </summary>
		public const int  MAX_DEV_NAME_SIZE				                    =31;
		public const int  STR_SPID_ACCOUNT_LENGTH                          =256;
		public const int  STR_SPID_PWD_LENGTH                              =64;
		
		public const uint SIGNATURE					                        =0x243E7A5B;
		public const ushort SIGNATURE_ABW					                    =0x4C4B;//19531;
		
		/// <summary>
		/// START and END bracket the required-feature values. START equals IRIC (1) and END equals
		/// PLUGIN (2), so a loop from START to END covers both, while REMOTEDESKTOP (0) stays below
		/// the range.
		/// </summary>
		public const uint FEAT_MUST_REMOTEDESKTOP                          =0;
		public const uint FEAT_MUST_START                                  =1;
		public const uint FEAT_MUST_IRIC                                   =1;
		public const uint FEAT_MUST_PLUGIN                                 =2;
		public const uint FEAT_MUST_END                                    =2;


		/// <summary>
		/// Optional feature flags. The "bitN" numbers in these comments count from 1, so bit1 is
		/// 1&lt;&lt;0.
		/// </summary>
		public const uint FEAT_OPT_FLOW_CTRL				                    =(1<<0);	/* bit1=1 : (NOT_USED)enable ULDP0' flow control mechanism */
		public const uint FEAT_OPT_CLI_AV_SYNC				                  =(1<<1);	/* bit2=1 : (NOT_USED)client should sync av packet to playback */

		public const uint FEAT_OPT_UNICODE_KEY				                  =(1<<2);	/* bit3=1 : client should use iRisAPI_SendKeyBoardEvent */
		public const uint FEAT_OPT_WAN_TRANS				                    =(1<<3);	/* bit4=1 : WAN concept */
		
		public const uint FEAT_OPT_COMMAND_CHANNEL			                =(1<<4);	/* same as rd's command channel */
		public const uint FEAT_OPT_DATA_CHANNEL			                  =(1<<5);	/* same as rd's data channel */

		public const uint FEAT_OPT_PLUGIN 				                      =(1<<6);	/* bit7 = 1, need to obtain a plugin id */

		public const uint FEAT_OPT_DUAL_THREAD_ENCODE		                =(1<<7);	/* bit8 = 1, use  2nd thread for video stream encoding */

		public const uint FEAT_OPT_VIDEO_SYNC_OVERLAP		                =(1<<8);	/* bit9 =1, use overlap for video sync frames */

		public const uint FEAT_OPT_CLIPBOARD 				                  =(1<<9);	/* bit10 = 1, use clipboard */

		public const uint FEAT_OPT_SMALL_SCREEN 			                  =(1<<10);	/* bit11 = 1, small screen mode*/
		
		public const uint FEAT_OPT_SW_CAPTOR_ENCODER 	                =(1<<11);	/* bit12 = 1, split encoder from capture on Windows */

		public const uint FEAT_OPT_GROUP_AUTH                              =(1<<12);	/* bit13 = 1, Group auth with SPID, App using omnpuser will has this feature */

		public const uint FEAT_OPT_LOWER_BANDWIDTH							            =(1<<13);	/* bit14 = 1, turn off audio */
		
		/// <summary>
		/// Bits 14 and 15 are not assigned. Encryption flags start at 1&lt;&lt;16.
		/// </summary>
		public const uint FEAT_OPT_AUDIO_ENCRYPT                           =(1<<16); /* bit17 = 1, audio encrypted*/

		public const uint FEAT_OPT_VIDEO_ENCRYPT	                        	=(1<<17); /* bit18 = 1, video encrypted*/

		public const uint FEAT_OPT_CONTROL_ENCRYPT		                      =(1<<18); /* bit19 = 1, command data encrypted*/
		
		public const uint FEAT_OPT_VRTP_TRANS                              =(1<<19); /* bit20 = 1, use VRTP for transport*/

		public const uint FEAT_OPT_2AFRAME_1PACKET                         =(1<<20); /* bit21 = 1, twist two video frames into 1 packet*/

		public const uint FEAT_OPT_FILETRANSFER2                           =(1<<21); /* bit22 = 1, use 2nd version file transfer*/

		/// <summary>
		/// Bits 24 to 27 form one 4-bit plugin field, not independent flags. For example,
		/// OFFICE_POWERPOINT is 0x03000000, which contains the BROWSER_FF and BROWSER_IE bits. To
		/// tell plugins apart, compare (flags &amp; 0x0F000000) with the constant. A test such as
		/// (flags &amp; FEAT_OPT_BROWSER_FF) != 0 would also match PowerPoint, EXT_DISPLAY and
		/// others.
		/// </summary>
		public const uint FEAT_OPT_BROWSER_FF                              =(1<<24);	/* client should use plugin BROWSER_FF */
		
		public const uint FEAT_OPT_BROWSER_IE                              =(1<<25);	/* client should use plugin BROWSER_IE */

		public const uint FEAT_OPT_OFFICE_POWERPOINT                       =(1<<24) | (1<<25); /* client should use plugin OFFICE_POWERPOINT */

		public const uint FEAT_OPT_MEDIAPLAYER                             =(1<<26);	/* client should use plugin MEDIAPLAYER */
		
		public const uint FEAT_OPT_BROWSER_DEFAULT                         =(1<<24) | (1<<26); /* client should use plugin BROWSER_DEFAULT */

		public const uint FEAT_OPT_LOCK_SCREEN                             =(1<<25) | (1<<26);	/* client should use plugin LOCKSCREEN*/

		public const uint FEAT_OPT_EXT_DISPLAY                             =(1<<24) | (1<<25) | (1<<26); /* client should use plugin EXT_DISPLAY*/

		public const uint FEAT_OPT_ANNOTATION                              =(1<<27);	/* client should use plugin ANNOTATION*/

		public const uint FEAT_OPT_EXT2_DISPLAY                            =(1<<24) | (1<<27); /* client should use plugin EXT2_DISPLAY*/

		public const uint FEAT_OPT_FILEHOUND                               =(1<<25) | (1<<27); /* client should use plugin FILEHOUND */

		public const uint FEAT_OPT_CAMERA                                  =(1<<24) | (1<<25) | (1<<27);	/* client should use plugin CAMERA*/

		public const uint FEAT_OPT_PRESENTER                               =(1<<26) | (1<<27); /* client should use plugin PRESENTER*/
		
		public const uint FEAT_OPT_ZENNETRO                              =(1<<24) | (1<<26) | (1<<27); /* client should use plugin ZENNETRO*/

		public const uint FEAT_OPT_ANNOTATION_IAP                          =(1<<25) | (1<<26) | (1<<27); /* client should use plugin ANNOTATION_IAP*/

		/// <summary>
		/// All four field bits are set here: 0x0F000000.
		/// </summary>
		public const uint FEAT_OPT_ANNOTATION2                             =(1<<24) | (1<<25) | (1<<26) | (1<<27); /* client should use plugin ANNOTATION2*/

		/// <summary>
		/// Covers bits 24 to 31, the plugin field and the bits above it. The feature bits that are
		/// not plugins all sit below this mask.
		/// </summary>
		public const uint FEAT_OPT_END                                     =0xFF000000;
		// enable specific plugin unique part from server to client
		
		public const uint AUTH_OPT_BEST_RESOLUTION			=(1<<0); /* bit1=1, client's native resolution is same as remote desktop */
		public const uint AUTH_OPT_SECURED_STRING			=(1<<1); /* bit2=1, use secured string */
		public const uint AUTH_OPT_XXXX					        =(1<<2); /* bit3=1, not used */
		public const uint AUTH_OPT_SMALL_SCREEN_EX			  =(1<<3); /* bit4=1, small screen mode ex*/

		/* Server config to enable if the option present */ /* no definition in iris's ServerConfig */
		public const uint AUTHACK_OPT_XF_ENC_CONTROL		=(1<<0); /* bit1=1, control data should be encrypted with XF */
		public const uint AUTHACK_OPT_XF_ENC_VIDEO			=(1<<1); /* bit2=1, video data should be encrypted with XF */
		public const uint AUTHACK_OPT_XF_ENC_AUDIO			=(1<<2); /* bit3=1, audio data should be encrypted with XF */
		public const uint AUTHACK_OPT_2AFRAME_1PACKET		=(1<<3); /* bit4=1, twist two video frames into 1 packet*/
		public const uint AUTHACK_OPT_BASELINE_PROFILE		=(1<<4); /* bit5=1, video encoding by H.264 baseline profile*/
		
		public const uint FOR_AUTH_RES_CONTROL_ENCRYPT	=(1<<0); /* bit0=1, control data needs to be encrypted */
		public const uint FOR_AUTH_RES_VIDEO_ENCRYPT	=(1<<1); /* bit1=1, video data needs to be encrypted */
		public const uint FOR_AUTH_RES_AUDIO_ENCRYPT	=(1<<2); /* bit2=1, audio data needs to be encrypted */
		public const uint FOR_AUTH_RES_2AFRAME_1PACKET	=(1<<3); /* bit3=1, twist two video frames into 1 packet needs to be encrypted  */
		
    /* Define for Plugin ID, as same as server */
    public const byte PLUGIN_ID_REMOTEDESKTOP		    =0;
    public const byte PLUGIN_ID_BROWSER_FF		      =1;
    public const byte PLUGIN_ID_BROWSER_IE		      =2;
    public const byte PLUGIN_ID_OFFICE_POWERPOINT  =3;
    public const byte PLUGIN_ID_MEDIAPLAYER		    =4;
    public const byte PLUGIN_ID_BROWSER_DEFAULT		=5;
    public const byte PLUGIN_ID_LOCK_SCREEN		    =6;
    public const byte PLUGIN_ID_EXT_DISPLAY		    =7;
    public const byte PLUGIN_ID_ANNOTATION		      =8;
    public const byte PLUGIN_ID_EXT2_DISPLAY		    =9;
    public const byte PLUGIN_ID_FILEHOUND		      =10;
    public const byte PLUGIN_ID_CAMERA      		    =11;
    public const byte PLUGIN_ID_PRESENTER	  	    =12;
    public const byte PLUGIN_ID_ADAPTIVE_BW	      =13;
    public const byte PLUGIN_ID_ZENNETRO	        =14;
    public const byte PLUGIN_ID_SDK        		    =15;
    public const byte PLUGIN_ID_ANNOTATION_IAP     =16;
    public const byte PLUGIN_ID_ANNOTATION2        =17;
		
		/// <summary>
		/// Password requirement bits that can be combined. NONE (0) means no bit is set, so testing
		/// for it needs equality, not a bitwise AND.
		/// </summary>
		public const byte REQPWD_NONE						=0x00;
		public const byte REQPWD_SPID						=0x01;
		public const byte REQPWD_SYSTEM					=0x02;
		public const byte REQPWD_SECURITY					=0x04;
		public const byte REQPWD_SYSTEM_OSC                =0x08; /*bit4=1, password dialog input option*/
		public const byte REQPWD_V3STREAMER                =0x10; /*bit5=1, password dialog input option*/

		public const byte PLUGIN_ID_SIZE_IN_BIT			=8; /* defined in server */

		/// <summary>
		/// Bit flag form of the clipboard types. Each flag is 1 shifted by the matching DataChannel
		/// CB_TYPE number, so HTML is CB_TYPE 4 and flag 1&lt;&lt;4 = 0x10. URL and OTHERS have no
		/// flag.
		/// </summary>
		public const uint CLIPBOARD_TYPE_TEXT              =(1<<0);
		public const uint CLIPBOARD_TYPE_RTF				=(1<<1);
		public const uint CLIPBOARD_TYPE_TIFF				=(1<<2);
		public const uint CLIPBOARD_TYPE_BITMAP		    =(1<<3);
		public const uint CLIPBOARD_TYPE_HTML				=(1<<4);
		
		/// <summary>
		/// Client info item indices, numbered from 0 to 8 in this order.
		/// </summary>
		public const uint CLIENT_INFO_UDID		            =0x00000000;
 		public const uint CLIENT_INFO_BUNDLEID		        =0x00000001;
 		public const uint CLIENT_INFO_APPVERSION   		  =0x00000002;
 		public const uint CLIENT_INFO_DEVICEID          	=0x00000003;
 		public const uint CLIENT_INFO_UPSELLINFO	        =0x00000004;
 		public const uint CLIENT_INFO_USERACCOUNT	        =0x00000005;
 		public const uint CLIENT_INFO_OEMID		  		    =0x00000006;
 		public const uint CLIENT_INFO_EXTRAID		        =0x00000007;
 		public const uint CLIENT_INFO_SPID		            =0x00000008;
 		
 		/// <summary>
 		/// Reasons for disconnecting. 0 covers a client that leaves without a stated reason.
 		/// </summary>
 		public const uint CLIENT_NONE			            =0; /*User unexpected leave*/
 		public const uint CLIENT_DISCONNECT_TIMEISUP		  =1; /*Host time is up for user*/
 		public const uint CLIENT_DISCONNECT_CLOSE			  =2; /*Host stop call*/
 		public const uint CLIENT_DISCONNECT_FROM_SRS		  =3; /*Disconnect from Stream Relaying server disconnected*/
		
		/// <summary>
		/// Auth reply codes. 0 means accepted and anything else is a refusal or a condition. Codes
		/// 0x80 and above belong to specific plugins (external display, iAP, pass code), and 255 is
		/// the catch-all.
		/// </summary>
		public const byte ACK_AUTH_ACCEPT					        =0;
		public const byte ACK_AUTH_REJECT					        =1;
		public const byte ACK_AUTH_BUSY					          =2;
		public const byte ACK_AUTH_FEAT_NOT_SUPPORT		    =3; /* trial version, feature not support */
		public const byte ACK_AUTH_PLUGIN_NOT_REQUIREMENT	  =4; /* plugin requirement mismatch with user's option */
		public const byte ACK_AUTH_CAMERA_NONE             =5;
		public const byte ACK_AUTH_CAMERA_USED		          =6;
		public const byte ACK_AUTH_PLUGIN_NOT_SUPPORT_WIN	  =7; /* REMOTEDESKTOP server receives remote info and it is Windows */
		public const byte ACK_AUTH_PLUGIN_NOT_SUPPORT_MAC    =8; /* REMOTEDESKTOP server receives remote info and it is Mac OS X */
		public const byte ACK_AUTH_USER_CANCEL               =9; /* User cancel */
		public const byte ACK_AUTH_USER_TIMEOUT              =10; /* Watting for the end-user' response cause timeout */
		public const byte ACK_AUTH_MAXJOINERS                =11; /*Participate limitation*/
		public const byte ACK_AUTH_WRONG_OSC                 =12; /*Wrong OneTimeString or Response with FORCE_STOP_SESSION*/
		public const byte ACK_AUTH_WRONG_PSC                 =13; /*Wrong OneTimeString or Response with FORCE_STOP_SESSION*/
		public const byte ACK_AUTH_SRFBUSY                   =14; /*Max client/busy*/

    /* Error code for external display */
    public const byte ACK_AUTH_XDISPLAY_NO_EXTRA_DISPLAY_PORT  =0x80;
    public const byte ACK_AUTH_XDISPLAY_NOW_WIN7               =0x81;
    public const byte ACK_AUTH_XDISPLAY_NOW_VIRTUAL_DRIVER     =0x82;

    /* Error code for iAP plugin */
    public const byte ACK_AUTH_IAP_PLUGIN_REJECT               =0x83;
    public const byte ACK_AUTH_IAP_PLUGIN_FEAT_NOT_WORK_NOW    =0x84;	/* feature can not work properly now,currently only for video plugin */
    public const byte ACK_AUTH_IAP_PLUGIN_NOT_REQUIREMENT      =0x85;	/* plugin mismatch with user't option, currently only for video plugin, get more info from ACK content */
    
    /* Error code for omnpuser */
    public const byte ACK_AUTH_PASSCODE_AUTHFAIL		            =0x91;
    
		public const byte ACK_AUTH_UNKNOWN					=255;

		public const ushort NETDEV_TYPE_LAN                =0;
		public const ushort NETDEV_TYPE_WLAN               =1;
		public const ushort NETDEV_TYPE_WWAN               =2;
		
		public const ushort STREAMER_REQ_TYPE_USER_SESSION_SWITCH            =0;
		public const ushort STREAMER_REQ_TYPE_MULTITOUCH                     =1;
		public const ushort STREAMER_REQ_TYPE_REMOTE_SESSION                 =2;
		
		/// <summary>
		/// All video tokens share the upper half 0x1234. The lower half picks the packet kind, such
		/// as NORMAL 0x0000, INITIAL 0x0001 or SCALE 0x0010.
		/// </summary>
		public const uint VIDEO_TOKEN_NORMAL	                            =0x12340000;
		public const uint VIDEO_TOKEN_INITIAL	                            =0x12340001;
		
		public const uint VIDEO_TOKEN_SCALE	                            =0x12340010;
		public const uint VIDEO_TOKEN_SHARP	                            =0x12340011;
		public const uint VIDEO_TOKEN_SMOOTH_SCALE_1_5	                  =0x12340012;
		public const uint VIDEO_TOKEN_SMOOTH_SCALE_2_0	                  =0x12340013;
		public const uint VIDEO_TOKEN_SWITCH	                            =0x12340022;

		// for Data channel
		public class DataChannel
		{
		    /// <summary>
		    /// The top bit marks a response. A response code is its request code ORed with 0x80, so
		    /// ROOT 0x11 becomes 0x91, and PING 0x7F becomes PING_ACK 0xFF.
		    /// </summary>
		    public const byte FMT_RESPONSE      =0x80;
            /* Server request, client response */
		    public const byte FMT_SERVER_REQUEST=0x0;
    		public const byte FMT_CLIENT_REQUEST=0x1;
            /* Server autopush, client response */
    		public const byte FMT_SERVER_AUTOPUSH	=0x2;
    		public const byte FMT_CLIENT_AUTOPUSH	=0x3;
            /* Server or client cancel request */
    		public const byte FMT_CANCEL			=0x7E;
            /* The connection check message */
    		public const byte FMT_PING				=0x7F;
			/* The file download start message */
    		public const byte FMT_REQUEST_ROOT	    =0x11;
            public const byte FMT_REQUEST_INFO	    =0x12;
            public const byte FMT_REQUEST_SEARCH	  =0x13;
            public const byte FMT_REQUEST_FILEOP	  =0x14;
            public const byte FMT_REQUEST_PATHCHG	=0x15;
            /// <summary>
            /// Same value as FMT_CANCEL (0x7E). Which one it means depends on the context the
            /// message arrives in.
            /// </summary>
            public const byte FMT_UPDATE_INFO	    =0x7E;
			public const byte FMT_RESPNOSE_ROOT	  =FMT_RESPONSE | FMT_REQUEST_ROOT;
            public const byte FMT_RESPNOSE_INFO	  =FMT_RESPONSE | FMT_REQUEST_INFO;
            public const byte FMT_RESPNOSE_SEARCH	=FMT_RESPONSE | FMT_REQUEST_SEARCH;
            public const byte FMT_CLIENT_RESPONSE	=FMT_RESPONSE;
            /// <summary>
            /// 0x01 | 0x80 = 0x81. FMT_CLIENT_RESPONSE is the bare flag, 0x80.
            /// </summary>
            public const byte FMT_SERVER_RESPONSE	=FMT_CLIENT_REQUEST | FMT_RESPONSE;
            public const byte FMT_PING_ACK			=0xFF;


            /* command or state of file transfer */
			public const ushort TS_FILE_TRANS			=0;		/* command - file transfer */
			public const ushort TS_FILE_CANCEL_RCV     =1;		/* command - cancel command that data receiver issued */
			public const ushort TS_FILE_CANCEL_SND     =2;		/* command - cancel command that data sender issued*/
			public const ushort TS_FILE_RESUME			=3;		/* command - resume command to begin receiving new file from resume point */
			public const ushort TS_FILE_ERRMD5        	=0xFFFC;/* state - file transfer failed due to file md5 is not the same */
			public const ushort TS_FILE_NOTEXIST       =0xFFFD;/* state - file transfer failed due to the file doesn't exist */
			public const ushort TS_REQ_PKT				=0xFFFE;/* command - request command to request corresponding file packet */
			public const ushort TS_DONE 				=0xFFFF;/* state - data sender/receiver reach end of file OR end of all files */
			/* command or state of ack */
			public const ushort TS_ACK_TRANS			=0;		/* command - ack to client for receiving tc_FILE_TRANS */
			public const ushort TS_ACK_RESERVEDCHAR  	=0xFFFA;/* state - filename contained reserved char */
			public const ushort TS_ACK_OPERROR			=0xFFFB;/* state - system error(create/open/close/etc.. failed) */
			public const ushort TS_ACK_NULLPATH 		=0xFFFB;/* state - user select this file, but we don't know its path anymore */
			public const ushort TS_ACK_PARAMERRR 		=0xFFFC;/* state - request packet is corrupt*/
			public const ushort TS_ACK_IOERRR			=0xFFFD;/* state - dist/source file IO error */
			public const ushort TS_ACK_EMPTYDATA 		=0xFFFE;/* state - nothing will be received */
			public const ushort TS_ACK_DONE 			=0xFFFF;/* state - data sender/receiver reach end of file OR end of all files */

			/// <summary>
			/// Number of packets in one transfer round.
			/// </summary>
			public const ushort PKTCOUNT_PER_ROUND		=512;

			/// <summary>
			/// Negative results are errors, 0 is success, and positive results are notices that
			/// processing goes on. Callers should test the sign, not just compare with zero.
			/// </summary>
			public const int RHS_ERROR_FILEIO		=-6;
			public const int RHS_ERROR_PLUGINID	=-5;
			public const int RHS_ERROR_FILENAME 	=-4;
			public const int RHS_ERROR_CREATEOBJ 	=-3;
			public const int RHS_ERROR_CHECKSUM 	=-2;
			public const int RHS_ERROR_PKTSIZE 	=-1;
			public const int RHS_SUCCESS 			=0;
			public const int RHS_NEWFILENOTIFY 	=1;
			public const int RHS_NEXTPAGEFILE 		=2;
			/// <summary>
			/// A separate result set with its own numbering. RSMHS_ERR_CREATEOBJ matches
			/// RHS_ERROR_CREATEOBJ (-3), but -2 and -1 mean different things in each set.
			/// </summary>
			public const int RSMHS_ERR_CREATEOBJ 	=-3;
			public const int RSMHS_ERR_DESTNULLFILE=-2;
			public const int RSMHS_ERR_EMPTYDATA 	=-1;
			public const int RSMHS_SUCCESS 		=0;

			public const ushort INFTYPE_ROOT       =0;
			public const ushort INFTYPE_ROOTLINK   =1;
			public const ushort INFTYPE_FILE       =2;
			public const ushort INFTYPE_SEARCH     =3;
			/// <summary>
			/// Special info types sit at the top of the low byte, apart from the small ordinal
			/// types 0 to 3.
			/// </summary>
			public const ushort INFTYPE_CLIPBOARD  =0xfd;
			public const ushort INFTYPE_ICON       =0xfe;
			public const ushort INFTYPE_CURSOR     =0xff;
			/// <summary>
			/// Bit 15 (0x8000). It lies outside the 0 to 0xFF types above, so it can be ORed onto
			/// one of them without changing it.
			/// </summary>
			public const ushort INFTYPE_ZIPINFO    =(0x1 << 15);
			public const ushort OS_WIN32           =0;
			public const ushort OS_MACOSX          =1;
			public const ushort OS_IOS             =2;

			/// <summary>
			/// Ordinal clipboard types. They are not bit flags, unlike IRIS.CLIPBOARD_TYPE_*.
			/// OTHERS (99) and UNKNOWN (100) are kept well above the real formats, which run from 0
			/// to 5.
			/// </summary>
			public const uint CB_TYPE_TEXT         =0;
			public const uint CB_TYPE_RTF          =1;
			public const uint CB_TYPE_TIFF         =2;
			public const uint CB_TYPE_BITMAP       =3;
			public const uint CB_TYPE_HTML         =4;
			public const uint CB_TYPE_URL          =5;
			public const uint CB_TYPE_OTHERS       =99;
			public const uint CB_TYPE_UNKNOWN      =100;
		}
		/// <summary>
		/// Result codes for video recording. 0 means success and 1 means it stopped. Codes 2 and
		/// above are failures.
		/// </summary>
		public enum VR_ERR_CODE
		{
			SUCCESS                           =  0,
			STOPPED                           =  1,
			ERR_NOT_ENOUGH_DISK_SPACE         =  2,
			ERR_OVER_TIME                     =  3,
			ERR_START_FAILED                  =  4,
			ERR_IS_RECORDING                  =  5,
			ERR_RECORDER_NOT_FOUND            =  6,
			ERR_CREATEPROCESS_FAILED          =  7,
			ERR_PROCESS_ERROR                 =  8
		};
		/* command from rd_cmd */
		public enum CommandMsgType
		{
			CMD_DESKTOP_TYPE_RTT = 0,
			CMD_DESKTOP_TYPE_PING,
			CMD_DESKTOP_TYPE_SET_FPS,
			CMD_DESKTOP_TYPE_CURSOR_BLENDING,
			CMD_DESKTOP_TYPE_GET_CURSOR_BLENDING_CAP,
			CMD_DESKTOP_TYPE_CUST_FORCE_CAPBLT,
			CMD_DESKTOP_TYPE_CLIENT_INFO,
			CMD_DESKTOP_TYPE_CLIENT_DISCONNECT,
			CMD_DESKTOP_TYPE_REQ_EXIT,
			CMD_DESKTOP_TYPE_CLIPBOARD,
			CMD_DESKTOP_TYPE_POINTER_CHANGE_CURSOR,
			CMD_DESKTOP_TYPE_BLANK_SCREEN,
			CMD_DESKTOP_TYPE_ABW_SEND_BANDWIDTH,
			CMD_DESKTOP_TYPE_SEND_ICON_START,
			CMD_DESKTOP_TYPE_SEND_ICON_STOP,
			CMD_DESKTOP_TYPE_GET_NUM_OF_MONITOR,
			CMD_DESKTOP_TYPE_VIRTUAL_KEYBOARD,
			CMD_DESKTOP_TYPE_STREAMER_REQUEST,
			
			/// <summary>
			/// Values 18 to 20 are skipped. This member resets the count, so FEATURESET is 22,
			/// CLIENT_REQUEST is 23 and VIRTUAL_KEYBOARD_V2 is 24.
			/// </summary>
			CMD_DESKTOP_TYPE_PLUGIN_HOTSWAP = 21,
			CMD_DESKTOP_TYPE_PLUGIN_FEATURESET,
			CMD_DESKTOP_TYPE_CLIENT_REQUEST,
			CMD_DESKTOP_TYPE_VIRTUAL_KEYBOARD_V2,

			/* for streamer <-> more user client */
			CMD_DESKTOP_TYPE_MORE_CLIENT_CONNECT = 64,
			CMD_DESKTOP_TYPE_VIDEO_IDRFRAME_SEND,		/* request to streamer for sending a idr frame */
			CMD_DESKTOP_TYPE_VIDEO_IDRFRAME_SEND_ACK,	/* idr frame arrival on remote client */

			/* omnpdata plugin */
			CMD_OEM_GAMESTOP = 161,

			/* annotation plugin (16): its action messages, the type DrawInfo sends */
			CMD_DESKTOP_TYPE_ANO_ENDABLE = 1,
		};
	}
}
