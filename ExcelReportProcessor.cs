/*
 * Rewrites recognised command text with regular expressions and reads the Excel workbooks that
 * supply command parameters. Workbooks are read either through a hidden Excel automation instance
 * or through the ACE OLE DB provider. In kiosk mode, ReadColumnHeaders hands off to
 * ReadColumnHeadersFromExcel, which leaves the workbook open for ReadRowValues. In the other mode
 * it loads the second sheet into sheetTable, which GetCellText then indexes. Both paths pair the
 * row and column indexes handed out with the offsets later used to read a cell back.
 * ApplyReplacements runs the rows of replacementTable in order, then the 105 built-in
 * ReplacementPatterns, then title-cases a fixed set of keywords, so LoadReplacementTable must
 * succeed first or the text comes back unchanged.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using DataTable = System.Data.DataTable;

/// <summary>
/// Holds the Excel automation handles, the path of the loaded workbook and the tables read from it.
/// It also holds the two regex tables that rewrite the command text: ReplacementPatterns here, and
/// replacementTable, which is read from the BRALERIX_Process workbook.
/// </summary>
[ComVisible(false)]
internal class ExcelReportProcessor
{
    // STRING MANIPULATION
    internal string[,] ReplacementPatterns = new string[105, 2];

    // Excel text global variables
    internal ApplicationClass excelApp;
    /// <summary>
    /// Set by OpenWorkbook and passed by reference to ShutdownExcel, together with workbook,
    /// worksheet and excelApp, each time CloseExcel runs.
    /// </summary>
    internal Workbooks workbooks;
    internal Workbook workbook;
    /// <summary>
    /// The second sheet of the open workbook, read by CountFilledRows, ReadRowValues and
    /// ReadColumnHeadersFromExcel.
    /// </summary>
    internal Worksheet worksheet;
    /// <summary>
    /// Always ends with the platform separator, because the constructor builds it that way and
    /// every caller appends a bare file name to it.
    /// </summary>
    internal string folderPath = ""; // directory from which Excel file were loaded
    /// <summary>
    /// Set on every OpenWorkbook call and never cleared here, so after the first open it stays
    /// non-empty.
    /// </summary>
    internal string currentFile = ""; // name of the last loaded Excel file
    /// <summary>
    /// OpenWorkbook resets this to false after its own CloseExcel call, and any later CloseExcel
    /// sets it true because currentFile is then non-empty.
    /// </summary>
    internal bool isDirty = false;

    /// <summary>
    /// Row count of the DataTable behind replacementTable, including the header row;
    /// ApplyReplacements needs more than one row.
    /// </summary>
    internal int rowCount;
    /// <summary>
    /// Column count of that DataTable; ApplyReplacements needs at least two, even though
    /// replacementTable itself always has two columns.
    /// </summary>
    internal int columnCount;
    /// <summary>
    /// Stays null until LoadReplacementTable reaches its allocation, and ApplyReplacements returns
    /// its input untouched while it is null. It holds a string[,] through array covariance.
    /// </summary>
    internal object[,] replacementTable;

    /// <summary>
    /// Wraps the row and column counting, refresh waiting and shutdown of the Excel handles; every
    /// interop path here goes through it.
    /// </summary>
    internal WorkbookCleaner sheetHelper;
    /// <summary>
    /// Filled only by the non-kiosk branch of ReadColumnHeaders and read by GetCellText, so
    /// GetCellText depends on that call having run first.
    /// </summary>
    internal DataTable sheetTable;

    /// <summary>
    /// Builds the fixed pattern table once per instance. Column 0 holds a .NET regex and column 1
    /// its replacement, and ApplyRegexPatterns applies the rows in index order.
    /// </summary>
    internal ExcelReportProcessor()
    {
        // Case-sensitive like all these patterns, so only uppercase DIAL matches. It swallows the
        // surrounding whitespace, an optional UP_DN_ and the digits, and leaves a single token in
        // their place.
        ReplacementPatterns[0, 0] = "(\\s)*(DIAL)(\\s)*(UP_DN_)?(\\d)+(\\s)*";
        ReplacementPatterns[0, 1] = "UP_DN_ \\*_NUM_ ";
        // Commas may carry any amount of whitespace on either side, so "call , each,number"
        // matches as well.
        ReplacementPatterns[1, 0] = "(call)(\\s)*,(\\s)*(each)(\\s)*,(\\s)*(number)(\\s)*";
        ReplacementPatterns[1, 1] = "redialnumber";
        ReplacementPatterns[2, 0] = "(another)(\\s)+(call)(\\s)*,(\\s)*(each)(\\s)*,(\\s)*(number)(\\s)*";
        ReplacementPatterns[2, 1] = "redialnumber";
        ReplacementPatterns[3, 0] = "(call)(\\s)*,(\\s)*(each)(\\s)*,(\\s)*(number)(\\s)*";
        ReplacementPatterns[3, 1] = "redialnumber";
        // The alternation includes NATO_PHO_ itself, so a second pass over already rewritten text
        // leaves it unchanged.
        ReplacementPatterns[4, 0] = "(NATO_PHO_|_NATO_PHONETIC_|_BRAVO_|_CHARLIE_|_DELTA_|_ECHO_|_FOXTROT_|_GOLF_|_HOTEL_|_INDIA_|_JULIET_|_KILO_|_LIMA_|_MIKE_|_NOVEMBER_|_OSCAR_|_PAPA_|_QUEBEC_|_ROMEO_|_SIERRA_|_TANGO_|_U\\.S\\. COAST GUARD_|_UNIFORM_|_VICTOR_|_WHISKEY_|_X_RAY_|_XRAY_|_YANKEE_|_ZULU_|_ALPHA_|_ANGUILLA_|_ANTIGUA_|_ARGENTINA_|_AUSTRALIA_|_AUSTRIA_|_BARBUDA_|_BRAZIL_|_CANADA_|_ENGLISH_|_EASTER_|_ISLAND_|_FRANCE_|_FRENCH_|_GERMAN_|_GREECE_|_INDIAN_|_ITALY_|_MORSE_|_RUSSIAN_|_SCOTTISH_|_SPANISH_|_SWEDISH_|_TURKISH_|_WELSH_|_ROYAL NAVY_|_NAVY_|_AIR FORCE_|_ARMY_|_MARINES|_U\\.S\\. NAVY_|_BRITISH_|_INTERNATIONAL_|_ICAO_INTERNATIONAL_|_JAPANESE_|_VIET_|_NETHERLAND_)";
        ReplacementPatterns[4, 1] = "NATO_PHO_";
        // The lookbehind skips a _NO_COM_ that already follows _GPRMC_NEXT_, and the lookahead
        // skips one followed by the listed tags, so text this rule has already rewritten is not
        // rewritten again.
        ReplacementPatterns[5, 0] = "((?<!_GPRMC_NEXT_)(_NO_COM_)(?!_NEXT_|_COM_|_MOD_|_PRI_))";
        ReplacementPatterns[5, 1] = "NO_COM_GPRMC_NEXT_<AND>_NO_COM_";
        // .NET allows the variable-length lookbehind used here, so any _TX_COM_ with _GPRMC_NEXT_
        // anywhere before it on the line is left alone.
        ReplacementPatterns[6, 0] = "((?<!_GPRMC_NEXT_.*)(_TX_COM_))";
        ReplacementPatterns[6, 1] = "TX_COM_GPRMC_NEXT_<AND>_NO_COM_";
        ReplacementPatterns[7, 0] = "(ANY)(\\s)*(CALLS)";
        ReplacementPatterns[7, 1] = "ANY_CALLS";
        ReplacementPatterns[8, 0] = "(ANY)(\\s)*(CONTACT)";
        ReplacementPatterns[8, 1] = "ANY_CONTACT";
        ReplacementPatterns[9, 0] = "((_CW_ON_)(.*)(_REC_FRQ_))";
        ReplacementPatterns[9, 1] = "CW_ON_<AND>_REC_FRQ_";
        ReplacementPatterns[10, 0] = "((_CW_ON_)(.*)(_NEXT_FOR_)(\\s)*(j)*(.)*(_SEND_ALL_CW_SEGS_))";
        ReplacementPatterns[10, 1] = "<AND>_NEXT_FOR_<AND>_SEND_ALL_CW_SEGS_";
        ReplacementPatterns[11, 0] = "(((_SEND_CW_)|(_SEND_CW_SPEED_))(\\s)*(at)?(_CW_WPM_))";
        ReplacementPatterns[11, 1] = "SEND_CW_<AND>_CW_WPM_";
        ReplacementPatterns[12, 0] = "(((_SEND_CW_)|(_SEND_CW_SPEED_))(\\s)+(at)?(.)+(_CW_WPM_))";
        ReplacementPatterns[12, 1] = "SEND_CW_<AND>_CW_WPM_";
        ReplacementPatterns[13, 0] = "((_SEARCH_NEXT_)((MOD)(.)*(PRI)|(PRI)(.)*(MOD)))";
        ReplacementPatterns[13, 1] = "SEARCH_NEXT_<AND>_SEARCH_NEXT_<AND>_SEARCH_NEXT_";
        // Example: "X_FAST_Y" has no AGC_ before and no _AGC_ after, so the "_FAST_" part becomes
        // "AGC_FAST" and the text reads "XAGC_FASTY". The underscores of the match are not carried
        // into the replacement.
        ReplacementPatterns[14, 0] = "((?<!AGC_)(_FAST_)(?!_AGC_))";
        ReplacementPatterns[14, 1] = "AGC_FAST";
        ReplacementPatterns[15, 0] = "((?<!AGC_)(_MED_)(?!_AGC_))";
        ReplacementPatterns[15, 1] = "AGC_MED";
        ReplacementPatterns[16, 0] = "((?<!AGC_)(_SLOW_)(?!_AGC_))";
        ReplacementPatterns[16, 1] = "AGC_SLOW";
        ReplacementPatterns[17, 0] = "((?<!AGC_)(_OFF_)(?!_AGC_)(?=_AGC_))";
        ReplacementPatterns[17, 1] = "AGC_OFF";
        // Matches both the raw CW fragments and their forms prefixed by repeat counts and PRE,
        // NEXT or ANY, and collapses the whole match into MACRO. It runs after rows 9 to 12, so it
        // sees their output rather than the raw text.
        ReplacementPatterns[18, 0] = "(((_CW_ON_.*_SEND_ALL_CW_SEGS_)|(_SEND_CW_.*_CW_WPM_))|((_REPEAT_3X_|_REPEAT_|(\\d)X_|(\\d)_X)*((_PRE_|_NEXT_|_ANY_)_(CW_ON_.*_SEND_ALL_CW_SEGS_|SEND_CW_.*_CW_WPM_))))";
        ReplacementPatterns[18, 1] = "MACRO";
        ReplacementPatterns[19, 0] = "(kiwi)";
        ReplacementPatterns[19, 1] = "KIWI_Comma";
        ReplacementPatterns[20, 0] = "(kiwi)(\\s)*#";
        ReplacementPatterns[20, 1] = "KIWI_hash";
        ReplacementPatterns[21, 0] = "(kiwi)(\\s)*\\*";
        ReplacementPatterns[21, 1] = "KIWI_star";
        ReplacementPatterns[22, 0] = "(kiwi)(\\s)+(FULLDUAL|FULLDUP)(\\s)+";
        ReplacementPatterns[22, 1] = "KIWI_FULLDUP_&_Space";
        ReplacementPatterns[23, 0] = "(kiwi)(\\s)+(HALFDUAL|HALFDUP)(\\s)+";
        ReplacementPatterns[23, 1] = "KIWI_HALFDUP_&_Space";
        // The trailing (.*) takes the rest of the line, so everything after FREQ_AGC_ is replaced
        // along with it.
        ReplacementPatterns[24, 0] = "(FREQ|FREQUENCY|FREQUENCIES)_(AGC)_(.*)";
        ReplacementPatterns[24, 1] = "FREQUENCY_AGC_PROCESSING into_<AND>";
        ReplacementPatterns[25, 0] = "(FREQ|FREQUENCY|FREQUENCIES)_(AUDIO)_(.*)";
        ReplacementPatterns[25, 1] = "FREQUENCY_REC_OUT_AUDIO_PROCESSING into_<AND>";
        ReplacementPatterns[26, 0] = "(FREQ|FREQUENCY|FREQUENCIES)_(HF)_(.*)";
        ReplacementPatterns[26, 1] = "FREQUENCY_RECEIVER_RF_PROCESSING into_<AND>";
        ReplacementPatterns[27, 0] = "(FREQ|FREQUENCY|FREQUENCIES)_(IF)_(.*)";
        ReplacementPatterns[27, 1] = "FREQUENCY_RECEIVER_IF_PROCESSING into_<AND>";
        ReplacementPatterns[28, 0] = "(FREQ|FREQUENCY|FREQUENCIES)_(MOD)_(.*)";
        ReplacementPatterns[28, 1] = "FREQUENCY_MODULATION_MODE into_<AND>";
        // The trailing (.*) after "of" likewise consumes the rest of the text.
        ReplacementPatterns[29, 0] = "(AGC|AGC_SPEED|AGC_SPD)_(VAR_SPD_|SLOW_|OFF_|FAST_|_FIX_SPD_|MED_|HOLD_|SQL_|SQUELCH_|_HOLD_)(\\d)+_(of|of.)_(.*)";
        ReplacementPatterns[29, 1] = "VAR_SPD_<AND>_SLOW_<AND>_OFF_<AND>_FAST_<AND>_FIX_SPD_<AND>_MED_<AND>_HOLD_<AND>_SQL_<AND>_SQUELCH_<AND>_HOLD_<AND>_COMP_<AND>_NR_<AND>_NB_";
        ReplacementPatterns[30, 0] = "((AUDIO_HPF|HPF|AHPF)_(.*)(_OR_)(.*)(_NAME_|_VALUE_)_)(.*)";
        ReplacementPatterns[30, 1] = "AUDIO_HPF_<AND>_HPF_<AND>_AHPF_<AND>_OR_<AND>_NAME_<AND>_VALUE_";
        ReplacementPatterns[31, 0] = "((AUDIO_HPF|HPF|AHPF)_(.*)(_OR_)(.*)(_PASSBAND_|_WIDTH_)_)(.*)";
        ReplacementPatterns[31, 1] = "AUDIO_HPF_<AND>_HPF_<AND>_AHPF_<AND>_OR_<AND>_PASSBAND_<AND>_WIDTH_";
        ReplacementPatterns[32, 0] = "(NOTCH_|_LPF_|LOW_PASS_|LOWPASS_)(.*)(FREQ_|_FREQUENCY_)(.*)(BW_|_BANDWIDTH_)";
        ReplacementPatterns[32, 1] = "NOTCH_<AND>_LPF_<AND>_LOW_PASS_<AND>_LOWPASS_<AND>_FREQ_<AND>_FREQUENCY_<AND>_BW_<AND>_BANDWIDTH_";
        ReplacementPatterns[33, 0] = "((_NB_|_NR_)(.*))";
        ReplacementPatterns[33, 1] = "_NB_<AND>_NR_";
        ReplacementPatterns[34, 0] = "(_NB_|_NR_|_COMP_)(.*)(LEVEL_|LVL_)(.*)";
        ReplacementPatterns[34, 1] = "_NB_<AND>_NR_<AND>_COMP_<AND>_LEVEL_<AND>_LVL_";
        // The alternation splits at the top level, so this matches either "dial up" or "dn ...
        // _UP_DN_", not a single combined form.
        ReplacementPatterns[35, 0] = "(dial)(\\s)?(up)|(dn)(.)*(_UP_DN_)";
        ReplacementPatterns[35, 1] = "UP_DN_";
        ReplacementPatterns[36, 0] = "((_PRESS_DOWN_)(\\s)*(.)*(_DOWN_LIMIT_))";
        ReplacementPatterns[36, 1] = "PRESS_DOWN_<AND>_DOWN_LIMIT_";
        ReplacementPatterns[37, 0] = "((_PRESS_UP_)(\\s)*(.)*(_UP_LIMIT_))";
        ReplacementPatterns[37, 1] = "PRESS_UP_<AND>_UP_LIMIT_";
        ReplacementPatterns[38, 0] = "((_PRESS_AND_RELEASE_HOLD_SEARCH_)(\\s)*(.)*(_DOWN_LIMIT_))";
        ReplacementPatterns[38, 1] = "HOLD_SEARCH_<AND>_DOWN_LIMIT_";
        ReplacementPatterns[39, 0] = "((_PRESS_AND_RELEASE_HOLD_SEARCH_)(\\s)*(.)*(_UP_LIMIT_))";
        ReplacementPatterns[39, 1] = "HOLD_SEARCH_<AND>_UP_LIMIT_";
        ReplacementPatterns[40, 0] = "((_PRESS_AND_RELEASE_SEND_MACRO_|_PRESS_AND_RELEASE_MILGB_MESSAGE_|_PRESS_AND_RELEASE_MESSAGE_))(.)*";
        ReplacementPatterns[40, 1] = "SEND_MACRO_<AND>_MILGB_MESSAGE_<AND>_MESSAGE_";
        ReplacementPatterns[41, 0] = "(RPT_|PLAY_)(.)*(\\s)*(UP_DN_)(_TIMES)?";
        ReplacementPatterns[41, 1] = "UP_DN_ ";
        ReplacementPatterns[42, 0] = "(RPT_|PLAY_)(.)*(\\s)*(\\*_NUM_)(_TIMES)?";
        ReplacementPatterns[42, 1] = "*_NUM_ ";
        ReplacementPatterns[43, 0] = "(RPT_|PLAY_)(.)*(_REC_1_|_REC_2_)(_TIMES)?";
        ReplacementPatterns[43, 1] = "_REC_1_<AND>_REC_2_ ";
        ReplacementPatterns[44, 0] = "(SEARCH_)(.)*(_UP_DN_)";
        ReplacementPatterns[44, 1] = "_UP_DN_";
        ReplacementPatterns[45, 0] = "((_PRESS_AND_RELEASE_HOLD_DIAL_)(\\s)+(.)+)";
        ReplacementPatterns[45, 1] = "HOLD_DIAL_";
        ReplacementPatterns[46, 0] = "(any|a_call_on_the)_(upper|lower)_(sideband|lsb_usb|usb_lsb)_for_(joint|combined|mixed|mixture)";
        ReplacementPatterns[46, 1] = "ANY_UPPER_LSB_USB_<AND>_JOINT_AND_COMBINED_AND_MIXED_AND_MIXTURE";
        ReplacementPatterns[47, 0] = "(millisecond_time_on_for=)_(.)*";
        ReplacementPatterns[47, 1] = "MILLISECOND_TIME_ON_FOR=";
        ReplacementPatterns[48, 0] = "(zulu_time_sent_for=)_(.)*";
        ReplacementPatterns[48, 1] = "ZULU_TIME_SENT_FOR=";
        ReplacementPatterns[49, 0] = "(send_|send.|put.audio_)(file)_(digital_file|pcm_file)_(title|maintitle|main_title)(_time|)";
        ReplacementPatterns[49, 1] = "SEND_FILE_DIGITAL_FILE_TITLE_TIME";
        ReplacementPatterns[50, 0] = "(send_|send.|put.audio_)(file)_(digital_file|pcm_file)";
        ReplacementPatterns[50, 1] = "SEND_FILE_DIGITAL_FILE";
        ReplacementPatterns[51, 0] = "(send_|send.|put.audio_)(file)_(digital_file|pcm_file)_(title|maintitle|main_title)(_zulu|_zulu_time)";
        ReplacementPatterns[51, 1] = "SEND_FILE_PCM_FILE_TITLE_ZULU";
        ReplacementPatterns[52, 0] = "(send_|send.|put.audio_)(file)_(digital_file|pcm_file)_(title|maintitle|main_title)(_time|)";
        ReplacementPatterns[52, 1] = "SEND_FILE_PCM_FILE_TITLE_TIME";
        ReplacementPatterns[53, 0] = "(send_|send.|put.audio_)(file)_(digital_file|pcm_file)";
        ReplacementPatterns[53, 1] = "SEND_FILE_PCM_FILE";
        ReplacementPatterns[54, 0] = "(send_|send.|put.audio_)(file)_(digital_file|pcm_file)_(title|maintitle|main_title)(_zulu|_zulu_time)";
        ReplacementPatterns[54, 1] = "SEND_FILE_PCM_FILE_TITLE_ZULU";
        ReplacementPatterns[55, 0] = "((play|play.|dtmf.|send)_(tones|dtmf.tones)_(until|step|on_until|released|wait))";
        ReplacementPatterns[55, 1] = "PLAY_TONES_ON_UNTIL_STEP";
        ReplacementPatterns[56, 0] = "(play|display|display.)_(message|box|split.)(_another.|_another)_(step)(_timeout)";
        ReplacementPatterns[56, 1] = "DISPLAY_BOX_ANOTHER_STEP_TIMEOUT";
        // Has the shape no or not, then a subject class, an optional cps group with a number or
        // "any", then target, then either sam, eam or uic, "any", a short prefixed code, a CAV_WS_
        // latitude/longitude pair or an NMEA_DM_X2_GPRMC form with optional numeric fields. The
        // lowercase words must match exactly and the coordinate prefixes must be uppercase.
        ReplacementPatterns[57, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(_(?:or_)?((?:cps|cpm|example_cpm|cpms))_(any|(?:example_reason_not_trans_)?(\\d)+))?_(target_any_identifiers|example_target_any_identifiers|(?:target_any_identifiers_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[57, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_TARGET_ANY_IDENTIFIERS_ANY";
        // Differs from row 57 in that the optional cps group needs "_or_" and a signed single
        // digit.
        ReplacementPatterns[58, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_or_(cps|cpm|example_cpm|cpms)_((?:example_reason_not_trans_)?[\\+-]\\d{1}))?_(target_any_identifiers|example_target_any_identifiers|(?:target_any_identifiers_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[58, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_TARGET_ANY_IDENTIFIERS_ANY";
        ReplacementPatterns[59, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(_(?:or_)?((?:cps|cpm|example_cpm|cpms))_(any|(?:example_reason_not_trans_)?(\\d)+))?_(target_address|example_target_address|(?:target_address_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[59, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_TARGET_ADDRESS_ANY";
        ReplacementPatterns[60, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_((?:example_cp_)?[\\+-]\\d{1}))?_(target_address|example_target_address|(?:target_address_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[60, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_TARGET_ADDRESS_ANY";
        ReplacementPatterns[61, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_((?:example_cp_)?[\\+-]\\d{1}))?_(target_any_identifiers|example_target_any_identifiers|(?:target_any_identifiers_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[61, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_TARGET_ANY_IDENTIFIERS_ANY";
        // The target group is optional here, so "not_subject_class_any_to_cps_two_" matches on its
        // own.
        ReplacementPatterns[62, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_(one|(two)|(three)))_(?:_?(target_address|example_target_address|(?:target_address_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?)))?";
        ReplacementPatterns[62, 1] = "NOT_SUBJECT_CLASS_ANY_TO_CP_ANY_TARGET_ADDRESS_ANY";
        ReplacementPatterns[63, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_(one|(two)|(three)))_(?:_?(target_any_identifiers|example_target_any_identifiers|(?:target_any_identifiers_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?)))?";
        ReplacementPatterns[63, 1] = "NOT_SUBJECT_CLASS_ANY_TO_CP_ANY_TARGET_ANY_IDENTIFIERS_ANY";
        ReplacementPatterns[64, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_([\\+-]?\\d{1,1}))?(_(?:and|and.)_((?:cps|cpm|example_cpm|example_cpm|cpms))_([\\+-]?\\d{1}))?_(target_address|example_target_address|(?:target_address_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[64, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_AND_ANY_CPS_ANY_TARGET_ADDRESS_ANY";
        ReplacementPatterns[65, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_([\\+-]?\\d{1,1}))?(_(?:and|and.)_((?:cps|cpm|example_cpm|example_cpm|cpms))_([\\+-]?\\d{1}))?_(target_any_identifiers|example_target_any_identifiers|(?:target_any_identifiers_)?target)_((?:example_reason_not_trans_)?(sam|eam|uic)|any|((eam|sam|uic|example_sam|example_eam|example_uic|(?:example_reason_not_trans_)?[ag])[a-z]{1})|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[65, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_AND_ANY_CPS_ANY_TARGET_ANY_IDENTIFIERS_ANY";
        // Adds an optional some or any clause with a geo name and only takes a geo name or a
        // coordinate form as the target.
        ReplacementPatterns[66, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_([\\+-]?\\d{1,1}))?(_(?:and|and.)_((?:cps|cpm|example_cpm|example_cpm|cpms))_([\\+-]?\\d{1}))?(_(?:some|some.|any|any.)_((geo[_a-z0-9]*|any_a|any_b){1}))?_((?:target_address_)?target)_(geo[_a-z0-9]*|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[66, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_AND_ANY_CPS_ANY_TARGET_ADDRESS_ANY";
        ReplacementPatterns[67, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_([\\+-]?\\d{1,1}))?(_(?:and|and.)_((?:cps|cpm|example_cpm|example_cpm|cpms))_([\\+-]?\\d{1}))?(_(?:some|some.|any|any.)_((geo[_a-z0-9]*|any_a|any_b){1}))?_((?:target_any_identifiers_)?target)_(geo[_a-z0-9]*|(CAV_WS_[\\+-]?\\d(\\.\\d{1,2})?_[NS]\\d{1,8}(\\.\\d{1,4})?_[EW])|(NMEA_DM_X2_GPRMC(_\\d{4,5})?(_\\d{3})?(_\\d{3})?(_[NS])?(_\\d{5,6})?(_[EW])?(_\\d{2})?(_\\d{2})?))";
        ReplacementPatterns[67, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_AND_ANY_CPS_ANY_TARGET_ANY_IDENTIFIERS_ANY";
        ReplacementPatterns[68, 0] = "(no[t]?)_(?:example_)?(subject_class|sub.cls|subject.cls)_(any|(?:example_reason_not_trans_)?\\[?(?:subject_class_|sub.cls.|subject.cls.)\\]?)(?:_to_cps_([\\+-]?\\d{1,1}))?(_(?:and|and.)_((?:cps|cpm|example_cpm|example_cpm|cpms))_([\\+-]?\\d{1}))?_((?:with_)?tx_slot_eam|with_rx_slot_sam_any|(?:with_)?(?:rx_slot_eam|rx_slot_sam))";
        ReplacementPatterns[68, 1] = "NOT_SUBJECT_CLASS_ANY_CPS_ANY_AND_ANY_CPS_ANY_WITH_SLOT_EAM";
        ReplacementPatterns[69, 0] = "(conference_net_id)_(\\d+(.)(\\d+)?)";
        ReplacementPatterns[69, 1] = "CONFERENCE_NET_ID";
        ReplacementPatterns[70, 0] = "(rdo_addr_format)_((digital_save_return_code|remote_rdo_addr_fmt|_remote_ip_(port_tcp_interface|port_voice_stream|port_data_ctrl_stream)|port|custom_ip_port))";
        ReplacementPatterns[70, 1] = "RDO_ADDR_FORMAT";
        ReplacementPatterns[71, 0] = "(step|step_timeout)_(enforcement|direct|dir|direc|directed|dire|mixed|mix|mixe|mixture)";
        ReplacementPatterns[71, 1] = "STEP_ENF";
        ReplacementPatterns[72, 0] = "(step)_(automatic|auto|man|manual)";
        ReplacementPatterns[72, 1] = "STEP_MAN";
        ReplacementPatterns[73, 0] = "(step|step_timeout)_(number_of_steps)_(\\d{1,2})";
        ReplacementPatterns[73, 1] = "STEP_NUMBER_OF_STEPS";
        ReplacementPatterns[74, 0] = "(step|step_timeout)_(marker_on_last|last)_(step|false|true)";
        ReplacementPatterns[74, 1] = "STEP_MARKER_ON_LAST_STEP";
        ReplacementPatterns[75, 0] = "(step_timeout)_(on)(?:_expire_(tune|retune|retune_discard|edit))?(?:_expire|_if_expire)?_(tune|retune|retune_discard|edit)";
        ReplacementPatterns[75, 1] = "STEP_TIMEOUT_ON_EXPIRE_TUNE";
        ReplacementPatterns[76, 0] = "(step_timeout)_(on)(?:_expire_(tune|retune|retune_discard|edit))?(?:_expire|_if_expire)?_(retune)";
        ReplacementPatterns[76, 1] = "STEP_TIMEOUT_ON_EXPIRE_RETUNE";
        ReplacementPatterns[77, 0] = "(step_timeout)_(on)(?:_expire_(tune|retune|retune_discard|edit))?(?:_expire|_if_expire)?_(retune_discard)";
        ReplacementPatterns[77, 1] = "STEP_TIMEOUT_ON_EXPIRE_RETUNE_DISCARD";
        ReplacementPatterns[78, 0] = "(step_timeout)_(on)(?:_expire_(tune|retune|retune_discard|edit))?(?:_expire|_if_expire)?_(edit)";
        ReplacementPatterns[78, 1] = "STEP_TIMEOUT_ON_EXPIRE_EDIT";
        ReplacementPatterns[79, 0] = "((((enable|disable)_(audio|sql|lnk))|((enable|disable)_(sql_lnk|lnk_sql)))(\\s)+(.)+)";
        ReplacementPatterns[79, 1] = "ENABLE_DISABLE_AUDIO_SQL_LNK_<AND>_ENABLE_DISABLE_SQL_LNK_";
        ReplacementPatterns[80, 0] = "((disable_(sql_lnk|lnk_sql))(\\s)+(.)+)";
        ReplacementPatterns[80, 1] = "DISABLE_SQL_LNK";
        ReplacementPatterns[81, 0] = "((enable_(sql_lnk|lnk_sql))(\\s)+(.)+)";
        ReplacementPatterns[81, 1] = "ENABLE_SQL_LNK";
        ReplacementPatterns[82, 0] = "(transmit_audio_in|sql_or_lnk_transmit_audio_in|audio_or_sql_or_lnk_transmit_audio_in)_(.*)_(pri|act|alt|sec)";
        ReplacementPatterns[82, 1] = "<AND>_PRI_ACT_ALT_SEC";
        ReplacementPatterns[83, 0] = "(transmit_audio_in|sql_or_lnk_transmit_audio_in|audio_or_sql_or_lnk_transmit_audio_in)_(.*)_(sq|sql|squelch)";
        ReplacementPatterns[83, 1] = "<AND>_SQ_SQL_SQUELCH";
        ReplacementPatterns[84, 0] = "(transmit_audio_in|sql_or_lnk_transmit_audio_in|audio_or_sql_or_lnk_transmit_audio_in)_(.*)_(lk|lnk|link)";
        ReplacementPatterns[84, 1] = "<AND>_LK_LNK_LINK";
        ReplacementPatterns[85, 0] = "((squelch_state|audio_or_sql_or_lnk)_(all|any)ailable)(\\s)?(.)*";
        ReplacementPatterns[85, 1] = "<AND>_ALL_ANY";
        ReplacementPatterns[86, 0] = "(gps|gps_port)_(on|off)";
        ReplacementPatterns[86, 1] = "GPS_ON_OFF";
        ReplacementPatterns[87, 0] = "(time_on|time_remaining_set)_((elapsed|remaining|remain|absolute|expire))(\\s)+(.)+(=(\\s)?)";
        ReplacementPatterns[87, 1] = "_ELAPSED_REMAINING_REMAIN_ABSOLUTE_EXPIRE_<AND>=";
        ReplacementPatterns[88, 0] = "(stop)_(timing)_(timer_1|timer_2|timer_all|timer_both|timer_null)";
        ReplacementPatterns[88, 1] = "STOP_TIMING_TIMER";
        ReplacementPatterns[89, 0] = "(timing)_([a-z]+)_(up_|dn_)?(timer_1|timer_2|timer_null)";
        ReplacementPatterns[89, 1] = "TIMING_UP_DN_TIMER_1_2_null";
        ReplacementPatterns[90, 0] = "(play_on|play_off|another|auto|off|pre|dso-play|on|dso-stop|stop|wait)_(two_tone|two-tone|t-tone|t_tone)_(sel_call)";
        ReplacementPatterns[90, 1] = "TONES";
        // The greedy prefix class backtracks to the last possible split, so the whole run of word
        // characters before "_this_band" is replaced too.
        ReplacementPatterns[91, 0] = "([a-za-z0-9_]+)_(this_band|the_band)_((for_rx|for_tx|for_rx_only|if_rx)?_(and_t\\/r))";
        ReplacementPatterns[91, 1] = "REC_1_2_THIS_BAND_FOR";
        ReplacementPatterns[92, 0] = "([a-za-z0-9_]+)_(for_this_rec)_((and_|and|_if_tx|if_tx)_(the_other|the_other_rec))";
        ReplacementPatterns[92, 1] = "REC_1_2_FOR_THIS_REC";
        ReplacementPatterns[93, 0] = "((receiver[_]?[0-9]{1}))_([a-za-z0-9_]+)_(for_rx|for_tx|for_rx_and_tx)_(select|lock)";
        ReplacementPatterns[93, 1] = "RECEIVER_<AND>_FOR_RX_TX_SELECT";
        ReplacementPatterns[94, 0] = "(audio\\()(rec_1_out|rec_2_out|rec_3_out|rec_4_out)_(speaker|rf_gain|headphone)(\\))_(is|equals)";
        ReplacementPatterns[94, 1] = "(REC_X_OUT_SPEAKER_RF_GAIN_HEADPHONE_IS_EQUALS)";
        ReplacementPatterns[95, 0] = "([a-za-z0-9_]+)_(the_band)_((if_rx_and_the_band_is_the_tx)(_band))";
        ReplacementPatterns[95, 1] = "REC_1_2_THIS_BAND_FOR";
        ReplacementPatterns[96, 0] = "(xfmr)_((on|off)_\\d{3})";
        ReplacementPatterns[96, 1] = "XFMR";
        ReplacementPatterns[97, 0] = "(jti)_(\\d)";
        ReplacementPatterns[97, 1] = "JTI";
        ReplacementPatterns[98, 0] = "(room#[1-4])";
        ReplacementPatterns[98, 1] = "ROOM_X";
        // Example, if no earlier row changed it: "radio_tuner_1" is matched in full, because the
        // prefix takes "radio", and the whole token becomes RECEIVER_TUNER_1_2_NULL.
        ReplacementPatterns[99, 0] = "([a-za-z0-9_]+)_(tuner_1|tuner_2|tuner_all|tuner_both|tuner_null)";
        ReplacementPatterns[99, 1] = "RECEIVER_TUNER_1_2_NULL";
        ReplacementPatterns[100, 0] = "([a-za-z0-9_]+)_(receiver_1|receiver_2)_(on|off)";
        ReplacementPatterns[100, 1] = "RECEIVER_1_2_ON_OFF";
        ReplacementPatterns[101, 0] = "(hold|on)_room#[0-4]_(on|off)";
        ReplacementPatterns[101, 1] = "HOLD_ON_ROOM_X";
        // The digit is part of the match and is not kept. Example: "p5" and "p-p5" both become
        // "p_p".
        ReplacementPatterns[102, 0] = "(?:p-p|p_p|p.p|p)(\\d)";
        ReplacementPatterns[102, 1] = "p_p";
        // Matches lowercase "any" or "null" anywhere, including inside longer words, and it runs
        // near the end, after most rows that test for "any" have already run.
        ReplacementPatterns[103, 0] = "(any|null)";
        ReplacementPatterns[103, 1] = "null";
        ReplacementPatterns[104, 0] = "([a-za-z0-9_]+)_(clarifier_1|clarifier_2|clarifier_null)";
        ReplacementPatterns[104, 1] = "CLARIFIER_1_2_Null";

        // folderPath is built once here, with this system's path separator. OpenWorkbook and
        // LoadTable add the file name and the ".xls" extension to it.
        sheetHelper = new WorkbookCleaner();
        folderPath = BRALERIX.FormMainBRALERIX.SharedStringA + StringDecoder.DecodeText("ᒼᓑᓎᓎᓝᓜᓅ").Replace('\\', System.IO.Path.DirectorySeparatorChar);
    }
    // OPENING EXCEL FILES
    internal void EnsureExcel()
    {
        // Creates the hidden Excel instance only once; later opens reuse it until CloseExcel hands
        // it to ShutdownExcel.
        if (excelApp == null)
        {
            excelApp = new ApplicationClass();
            excelApp.Visible = false;
        }
    }
    /// <summary>
    /// Opens folderPath + name + ".xls" read-only and reports the row count of its second sheet
    /// through cmdCount. It returns "" on success or a message for the user otherwise. Any earlier
    /// workbook is closed first, so only one is held at a time.
    /// </summary>
    internal string OpenWorkbook(string xlsFileName, ref int cmdCount, bool overrideRun)
    {
        try
        {
            // Passing false asks ShutdownExcel not to exit, so the Excel instance can be kept for
            // this open.
            CloseExcel(false);
            currentFile = xlsFileName;
            isDirty = false;
            EnsureExcel();
            workbooks = excelApp.Workbooks;
            // The third argument of Workbooks.Open is ReadOnly, so this workbook is never written
            // back.
            workbook = workbooks.Open(folderPath + xlsFileName + ".xls", Type.Missing, true);
            // A workbook with one sheet has no command sheet; cmdCount becomes 0 and worksheet
            // keeps its earlier value.
            if (workbook.Sheets.Count > 1)
            {
                worksheet = (Worksheet)workbook.Sheets[2];
                cmdCount = sheetHelper.GetRowCount(worksheet);
            }
            else
                cmdCount = 0;
            if (workbook != null)
            {
                // Refreshes any external data before the sheet is read.
                workbook.RefreshAll();
            }
        }
        catch (Exception excArgument)
        {
            ErrorLogger.Log("Excel Problem: " + excArgument.ToString());
            // Any exception during the open ends here, not only a missing file; cmdCount may still
            // hold its input value.
            return "The Excel file you have selected does not exist: " + xlsFileName;
        }

        // Only callers that pass overrideRun wait for the refresh, and a false result from the
        // helper is reported as unnamed columns.
        if (overrideRun && !sheetHelper.WaitForRefreshComplete(workbook))
        {
            return "The choosen Excel file has columns that have no names for reference: " + xlsFileName;
        }

        // Return empty
        return "";
    }
    /// <summary>
    /// exit is forwarded unchanged, and ShutdownExcel receives the four handles by reference.
    /// </summary>
    internal void CloseExcel(bool exit)
    {
        // Marks the state dirty whenever any file has been opened before.
        if (currentFile != "")
            isDirty = true;

        sheetHelper.ShutdownExcel(exit, ref worksheet, ref workbook, ref workbooks, ref excelApp);
    }
    /// <summary>
    /// The workbooks in folderPath by name (without ".xls"), for the grammar that opens them by
    /// voice.
    /// </summary>
    internal ArrayList GetGrammarRuleNames(object recoContext)
    {
        // A missing folder gives an empty list rather than an exception.
        ArrayList names = new ArrayList();
        if (System.IO.Directory.Exists(folderPath))
        {
            foreach (string file in System.IO.Directory.GetFiles(folderPath, "*.xls"))
                names.Add(System.IO.Path.GetFileNameWithoutExtension(file));
        }
        return names;
    }
    // SUBJECTS AND TARGET PARAMATERS AND IDENTIFIERS
    internal DataTable LoadTable(string strFileName)
    {
        // Returns the second sheet found by GetTableNames with trailing empty rows removed, or an
        // empty table when the file is missing or reading fails. Callers therefore test Rows.Count
        // instead of catching errors.
        DataTable tableToReturn = new DataTable();
        if (AppResources.DataFileExists(folderPath, strFileName + ".xls"))
        {
            try
            {
                // HDR=NO keeps the first sheet row as data, so row indexes match sheet rows minus
                // one. IMEX=1 makes the provider read mixed-type columns as text.
                string connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\";Data "
                 + "Source=" + folderPath + strFileName + ".xls";
                OleDbConnection connectionToExcel = new OleDbConnection(connectionString);
                // GetTableNames leaves the connection closed; Fill opens and closes a closed
                // connection on its own.
                string[] excelSheets = GetTableNames(connectionToExcel);
                // A workbook with fewer than two listed sheets makes index 1 throw, which the
                // catch turns into an empty result.
                OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + excelSheets[1] + "]", connectionToExcel);
                adapter.Fill(tableToReturn);
                tableToReturn = TrimEmptyRows(tableToReturn);
            }
            catch (Exception ex)
            {
                ErrorLogger.Log("Error in validating fundamental: " + ex.ToString());
            }
        }

        return tableToReturn;

    }
    /// <summary>
    /// Opens the connection if needed and always closes it in the finally block, even when the
    /// caller had it open. It returns the names of the worksheet tables in schema order.
    /// </summary>
    internal string[] GetTableNames(OleDbConnection connection)
    {
        string[] excelSheets;

        // Only a null connection throws to the caller; every other failure is logged and yields
        // the names collected so far.
        if (connection == null)
            throw new System.ArgumentNullException("connection");

        ArrayList sheets = new ArrayList();

        try
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            Guid schemaTable = OleDbSchemaGuid.Tables;
            DataTable excelSchema = connection.GetOleDbSchemaTable(schemaTable, null);
            for (int i = 0; i < excelSchema.Rows.Count; i++)
            {
                DataRow row = excelSchema.Rows[i];
                string name = row["TABLE_NAME"] as string;
                string type = row["TABLE_TYPE"] as string;

                // is it a valid worksheet? (i.e. if this is an Excel file, get only worksheets)
                if ((type == "TABLE") && (!name.StartsWith("_")) && (!name.StartsWith("'")))
                {
                    sheets.Add(name);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.Log("Error in validating fundamental: " + ex.ToString());
        }
        finally
        {
            connection.Close();
        }

        // Never null; an empty array when no sheet qualified or the schema read failed.
        excelSheets = (string[])sheets.ToArray(typeof(string));
        return excelSheets;
    }
    /// <summary>
    /// Deletes rows from the bottom up while column 0 is null and stops at the first filled one, so
    /// blank rows inside the data stay. Example: rows a, null, b, null, null become a, null, b.
    /// </summary>
    internal DataTable TrimEmptyRows(DataTable dataTable)
    {
        for (int i = dataTable.Rows.Count - 1; i > -1; i--)
        {
            if (!dataTable.Rows[i].IsNull(0))
            {
                break;
            }
            else
            {
                dataTable.Rows[i].Delete();
            }
        }
        // Deleted rows are only marked until AcceptChanges removes them, so Rows.Count is correct
        // only after this call.
        dataTable.AcceptChanges();
        return dataTable;
    }
    /// <summary>
    /// Counts the rows, from the given row on, that have content in both of the first two columns.
    /// </summary>
    internal int CountFilledRows(_Worksheet OpenWorksheet, int iRow)
    {
        // Row reads use the worksheet field; the OpenWorksheet parameter is used only for the name
        // in the log message.
        int lastRow = iRow;
        int countTotal = 0;
        string strColA = "";
        string strColB = "";
        bool bolValidRows = true;
        // Excel Row Total
        int _Row_Count = this.sheetHelper.GetRowCount(worksheet);
        // Column Total
        int _Col_Count = this.sheetHelper.GetColumnCount(worksheet);
        // Check for minimum of two columns of content and that we have analysed 
        // the row that has begun to test
        if (_Col_Count >= 2 && _Row_Count >= iRow)
        {
            // Stops at the first row whose A or B text is blank after trimming. Example: with iRow
            // 2, rows 2 and 3 filled and B4 holding " ", the result is 2.
            while (bolValidRows && lastRow <= _Row_Count)
            {
                try
                {
                    // An empty cell yields a null value, so ToString throws. The catch logs it and
                    // the loop goes on without ending the count, so only cells holding blank text
                    // stop it.
                    strColA = worksheet.get_Range("A" + lastRow.ToString(), "A" + lastRow.ToString()).get_Value(Type.Missing).ToString();
                    strColB = worksheet.get_Range("B" + lastRow.ToString(), "B" + lastRow.ToString()).get_Value(Type.Missing).ToString();
                    if (strColA.Trim().Length > 0 && strColB.Trim().Length > 0)
                    {
                        countTotal++;
                    }
                    else
                        bolValidRows = false;
                }
                catch
                {
                    ErrorLogger.Log("The file has some unreadable content: " + ((_Application)OpenWorksheet.Application.Parent).Name);
                }
                lastRow++;
            }

        }
        // Return a count as a guide to the last valid row of content
        return countTotal;
    }
    /// <summary>
    /// Fills the four lists with the sheet's row labels and header texts and their indexes, for
    /// later GetCellText or ReadRowValues calls. It does nothing and returns false unless
    /// strCommand is exactly "ASSIGNS"; in that case the lists are left as they were.
    /// </summary>
    internal bool ReadColumnHeaders(string strFileArea, ref ArrayList alSubjAreaText, ref ArrayList alSubjAreaRow, ref ArrayList alTargArea, ref ArrayList alTargAreaRow, string strCommand)
    {
        if (strCommand != "ASSIGNS")
            return false;

        alTargArea.Clear();
        alSubjAreaText.Clear();
        alTargAreaRow.Clear();
        alSubjAreaRow.Clear();

        // In kiosk mode the workbook is read through Excel interop and left open for
        // ReadRowValues.
        if (BRALERIX.FormMainBRALERIX.IsKioskMode)
            return this.ReadColumnHeadersFromExcel(strFileArea, ref alSubjAreaText, ref alSubjAreaRow, ref alTargArea, ref alTargAreaRow);

        sheetTable = LoadTable(strFileArea);
        int row_Count = sheetTable.Rows.Count;
        if (row_Count < 1) return false; // No rows? Then exit

        try
        {
            int oRow_Count = row_Count;
            int oCol_Count = sheetTable.Columns.Count;
            // Rows 0 to 2 are guidance, so at least a fourth row and a label column plus one value
            // column are needed.
            if (oRow_Count < 4 || oCol_Count < 2) return false;

            // The rows at the top are used for guidance
            for (int i = 3; i < oRow_Count; i++)
            {
                if (!sheetTable.Rows[i].IsNull(0))
                {
                    alSubjAreaRow.Add(sheetTable.Rows[i].ItemArray[0].ToString());
                    // Stores i - 5, which GetCellText undoes with row + 5. Example: the label in
                    // table row 8 gets index 3, and GetCellText(3, ...) reads row 8 again.
                    alTargAreaRow.Add(i - 4 - 1);
                }
            }
            for (int i = 1; i < oCol_Count; i++)
            {
                if (!sheetTable.Rows[0].IsNull(i))
                {
                    alSubjAreaText.Add(sheetTable.Rows[0].ItemArray[i].ToString());
                    // Stores i - 1, which GetCellText undoes with col + 1, so header column 1 gets
                    // index 0.
                    alTargArea.Add(i - 1);
                }
            }
            return true;
        }
        catch (Exception eAux)
        {
            ErrorLogger.Log("Excel_Class: GetAssignArea has problem: " + eAux.ToString());
            return false;
        }
    }

    /// <summary>
    /// Opens the workbook through Excel interop and reads the row labels of column A from row 4 on
    /// and the header texts of row 1 from column B on, the sheet ReadColumnHeaders reads through
    /// OLE DB. On the short-sheet path and the error path it closes Excel before returning false.
    /// </summary>
    internal bool ReadColumnHeadersFromExcel(string strFileArea, ref ArrayList alSubjAreaText, ref ArrayList alTargArea, ref ArrayList alTargAreaRow, ref ArrayList alSubjAreaRow)
    {
        int _row_count = 0;

        this.EnsureExcel();
        // The returned message is not checked; a failed open leaves _row_count at 0 and ends at
        // the next test without closing Excel.
        this.OpenWorkbook(strFileArea, ref _row_count, true);
        if (_row_count < 1) return false; // No rows? Then exit

        try
        {
            // Excel Row Total
            int _Row_Count = this.sheetHelper.GetRowCount(worksheet);
            // Column Total
            int _Col_Count = this.sheetHelper.GetColumnCount(worksheet);
            // Check for minimum of two columns of content and that we have analysed 
            // the row that has begun to test
            if (_Row_Count < 4 || _Col_Count < 2)
            {
                // The short-sheet path passes true to ShutdownExcel, the error path below passes
                // false.
                this.CloseExcel(true);
                return false; // Exit, need 4 rows or more and 2 columns or more
            }
            else
            {

                // Get Break Out of Content for column containing the next active target area
                Range Range_Start = worksheet.get_Range("A65536", Type.Missing);
                // A65536 and IV1 are the last row and last column of a pre-2007 sheet, where the
                // End searches start.
                Range Range_Rows, Range_Cols;
                // get_End(xlUp) from the sheet's last row finds the last filled cell of column A.
                // The rows range spans from A1 to that cell, so array row j is sheet row j.
                string Range_Addr = Range_Start.get_End(XlDirection.xlUp).get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                Range_Rows = worksheet.get_Range("A1", Range_Addr);

                // Get Break Out of Content for column containing the next active subject area
                Range_Start = worksheet.get_Range("IV1", Type.Missing);
                // get_End(xlToLeft) from the sheet's last column finds the last filled cell of row
                // 1, and the columns range spans from A1 to that cell.
                string Range_Col_Addr = Range_Start.get_End(XlDirection.xlToLeft).get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                Range_Cols = worksheet.get_Range("A1", Range_Col_Addr);


                // Copy Rows

                Object[,] oRows = (object[,])Range_Rows.get_Value(Type.Missing);

                // Cleaner copy Cols
                Object[,] oCols = (object[,])Range_Cols.get_Value(Type.Missing);

                // Range values come back as 1-based arrays, so the upper bound is the last sheet
                // row of the range.
                long uRow = oRows.GetUpperBound(0);


                long uCol = oCols.GetUpperBound(1);

                // Starts at sheet row 4 and records j - 4, which ReadRowValues turns back into row
                // + 4, so sheet row 4 is index 0.
                for (long j = 4; j <= uRow; j++)
                {
                    if (oRows[j, 1] != null) // Null?
                    {
                        alTargArea.Add(oRows[j, 1].ToString()); // Content in column a of the rows range
                        alSubjAreaRow.Add(j - 4);
                    }
                }
                // Collect all the subject area text and pass it to a list which 
                // can be compared later
                for (long j = 2; j <= uCol; j++)
                {
                    // Row 1 header texts from column B on; j - 2 goes back through
                    // ColumnLetter(col + 2), so column B is index 0.
                    if (oCols[1, j] != null) // Null?
                    {
                        alSubjAreaText.Add(oCols[1, j].ToString()); // Content in row 1 of the columns range
                        alTargAreaRow.Add(j - 2);
                    }
                }
                // The workbook and worksheet stay open on success, which ReadRowValues relies on.
                return true;
            }
        }
        catch (Exception sys)
        {
            // A single-cell range returns a scalar rather than an array, so a sheet with only A1
            // filled fails the cast and ends here.
            ErrorLogger.Log("System has a problem when opening the Excel Workbook: " + sys.ToString());
            this.CloseExcel(false);
            return false;
        }
    }
    /// <summary>
    /// Spells out a value only when it is made up entirely of uppercase consonants plus exactly one
    /// N or n, writing each character followed by an underscore. Anything else comes back
    /// unchanged. Example: "BNT" becomes "B_N_T_", while "BAN" and "NN" stay as they are.
    /// </summary>
    internal string NormalizeReplacement(string strObtained)
    {
        bool plusN = false;
        bool bol_KeepGoing = false;
        string output = strObtained;
        int counter = 0;
        string strConsonants = @"BCDFGHJKLMNPQRSTVWXYZ";
        try
        {
            // Ends early on the first character that is not an uppercase consonant, since
            // IndexOfAny is case-sensitive, or on a second N, because bol_KeepGoing is then set
            // true.
            while (bol_KeepGoing == false && counter < output.Length) // The total length of char being checked each response
            {
                if (output[counter].ToString().ToUpper() == "N") // First check
                {
                    // The first N sets plusN, and a second one sets bol_KeepGoing from it, which
                    // ends the scan.
                    bol_KeepGoing = plusN;
                    plusN = true;
                }
                else
                {
                    bol_KeepGoing = output[counter].ToString().IndexOfAny(strConsonants.ToCharArray()) == -1;
                }
                counter++; // Move up
            }

            // An empty string never enters the loop, so plusN stays false and it is returned as
            // is.
            if (bol_KeepGoing != true && plusN) // Only Perform if we have an Alphanumeric or Consonant
            {
                output = "";
                for (int i = 0; i < strObtained.Length; i++) // Replace
                {
                    switch (strObtained[i].ToString())
                    {
                        case ",":
                            output = output + "_COMMA_";
                            break;
                        case "(":
                            output = output + "_OPEN_BRACKET_";
                            break;
                        case ")":
                            output = output + "_CLOSE_BRACKET_";
                            break;
                        default:
                            // Appends the character and then an underscore, so the result always
                            // ends with "_".
                            output = output + strObtained[i] + "_";
                            break;
                    }
                }
            }
        }
        catch (Exception erry)
        {
            ErrorLogger.Log("Excel_Class: Error in Replace_REGEX_Pattern: " + erry.ToString());
        }
        return output;
    }
    /// <summary>
    /// Builds the spoken text for one cell: the header text with two marker tokens replaced by the
    /// cell value and the row label. It returns "" unless strCommand is exactly "234567890".
    /// Indexes are those produced by ReadColumnHeaders or ReadColumnHeadersFromExcel for the
    /// current mode.
    /// </summary>
    internal string GetCellText(int row, int col, string strCommand)
    {
        if (strCommand != "234567890")
            return "";

        string strValue = "";
        string strRowName = "";
        string strHeader = "";
        try
        {
            if (BRALERIX.FormMainBRALERIX.IsKioskMode)
            {
                this.ReadRowValues(row, col, ref strValue, ref strRowName, ref strHeader);
                // ReadRowValues reports an out-of-range cell by setting the header to this
                // message, which is passed straight to the caller.
                if (strHeader == StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓜᓎᓎᓖᒉᓝᓘᒉᓕᓘᓌᓊᓝᓎᒉᓝᓑᓊᓝᒉᓍᓊᓝᓊ"))
                {
                    return strHeader;
                }
            }
            else
            {
                int row_Count = sheetTable.Rows.Count;
                int col_Count = sheetTable.Columns.Count;
                // Only rejects indexes past the row or column count. An index that passes but
                // points beyond the table after the offsets throws and ends in the catch with the
                // message that names currentFile.
                if (row_Count < row || col_Count < col + 1)
                {
                    return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓜᓎᓎᓖᒉᓝᓘᒉᓕᓘᓌᓊᓝᓎᒉᓝᓑᓊᓝᒉᓍᓊᓝᓊ");
                }
                // Offsets undo those stored by ReadColumnHeaders: row + 5 gives the table row and
                // col + 1 the column.
                strValue = sheetTable.Rows[row + 4 + 1].ItemArray[col + 1].ToString();
                strHeader = sheetTable.Rows[1].ItemArray[col + 2 - 1].ToString();
                strRowName = sheetTable.Rows[row + 4 + 1].ItemArray[0].ToString();
            }
            // An empty cell is replaced by a fixed message; any other value goes through
            // NormalizeReplacement first.
            strValue = strValue.Length < 1 ? StringDecoder.DecodeText("ᒑᓗᓘᒉᓒᓗᓏᓘᓛᓖᓊᓝᓒᓘᓗᒉᓕᓒᓜᓝᓎᓍᒒ") : NormalizeReplacement(strValue);
            // Both replacements ignore case, so the marker tokens match in any casing of the
            // header.
            strHeader = Regex.Replace(strHeader, StringDecoder.DecodeText("ᒥᒮᓕᓎᓖᓎᓗᓝᒧ"), strValue, RegexOptions.IgnoreCase);
            strHeader = Regex.Replace(strHeader, StringDecoder.DecodeText("ᒥᒻᓎᓌᓘᓛᓍᒧ"), strRowName, RegexOptions.IgnoreCase);
        }
        catch (Exception ex)
        {
            ErrorLogger.Log(StringDecoder.DecodeText("ᒵᓘᓘᓔᓞᓙᒽᓑᓎᒭᓊᓝᓊᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            // A null sheetTable, when ReadColumnHeaders has not run in this mode, also lands here.
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓜᓑᓎᓎᓝᒉᓖᓊᓢᒉᓋᓎᒉᓌᓕᓘᓜᓎᓍᒉᓗᓘᓠᒗᒉᒉᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓜᓊᓢᓒᓗᓐᒕᒉᒐᒵᓘᓘᓔᒉᓞᓙᒉ") + currentFile + StringDecoder.DecodeText("ᒗᒐ");
        }
        return strHeader;
    }
    /// <summary>
    /// Reads through Excel interop from the worksheet left open by ReadColumnHeadersFromExcel.
    /// Range.Text gives the text as Excel displays it, formatting included.
    /// </summary>
    internal void ReadRowValues(int row, int col, ref string strValue, ref string strRowName, ref string strHeader)
    {
        // Excel Row Total
        int _Row_Count = this.sheetHelper.GetRowCount(worksheet);
        // Column Total
        int _Col_Count = this.sheetHelper.GetColumnCount(worksheet);
        // On an out-of-range request only strHeader is set, and GetCellText returns it unchanged.
        if (_Row_Count < row || _Col_Count < col + 1)
        {
            strHeader = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓜᓎᓎᓖᒉᓝᓘᒉᓕᓘᓌᓊᓝᓎᒉᓝᓑᓊᓝᒉᓍᓊᓝᓊ");
            return;
        }
        // col + 2 makes index 0 column B; the second argument must match the key ColumnLetter
        // checks, or the letter is empty and the range addresses are invalid.
        string column = this.ColumnLetter(col + 2, StringDecoder.DecodeText("ᓠᓢᒠᒟᒝᒛᓔᓏᓊᓓᓕᒤᒝᒝᒞᒝᒞᓜᓍᓏᓜᓍᓏ"));
        // row + 4 makes index 0 sheet row 4, matching the j - 4 stored by
        // ReadColumnHeadersFromExcel.
        strValue = worksheet.get_Range(column + (row + 4).ToString(), column + (row + 4).ToString()).Text.ToString();
        // Header text comes from sheet row 2 of the same column.
        strHeader = worksheet.get_Range(column + "2", column + "2").Text.ToString();
        strRowName = worksheet.get_Range("A" + (row + 4).ToString(), "A" + (row + 4).ToString()).Text.ToString();
    }
    /// <summary>
    /// Turns a 1-based column number into one or two letters and returns "" unless strCommand
    /// matches the key text it compares against. Examples: 3 gives "C", 26 gives "Z" and 28 gives
    /// "AB".
    /// </summary>
    internal string ColumnLetter(int i_col, string strCommand)
    {
        if (strCommand != StringDecoder.DecodeText("ᓠᓢᒠᒟᒝᒛᓔᓏᓊᓓᓕᒤᒝᒝᒞᒝᒞᓜᓍᓏᓜᓍᓏ"))
            return "";

        // stop a wrong range being provided
        int iRow = System.Math.Min(int.MaxValue, i_col) / 26;
        // A remainder of 0 means the last letter is Z, so the next line borrows one from the
        // quotient. Example: 52 is 2 and 0, which becomes 1 and 26, "AZ".
        int iCol = System.Math.Min(int.MaxValue, i_col) % 26;
        if (iCol == 0) { iRow--; iCol = 26; }
        string temp = "";
        if (iRow > 0)
        {
            // 64 + n is the nth capital letter, so 1 maps to 'A'; two letters cover columns up to
            // 702.
            temp = temp + System.Convert.ToChar(iRow + 64);
            temp = temp + System.Convert.ToChar(iCol + 64);
        }
        else
        {
            temp = temp + System.Convert.ToChar(iCol + 64);
        }
        return temp;
    }

    /// <summary>
    /// Loads the regex pairs from the second sheet of BRALERIX_Process.xls into replacementTable. Column
    /// 0 is the pattern and column 1 is the replacement. The file's first row is kept and later
    /// skipped as the header.
    /// </summary>
    internal bool LoadReplacementTable()
    {
        // Returns false at once when the helper cannot provide the file in SharedStringB.
        if (AppResources.EnsureDataFile(BRALERIX.FormMainBRALERIX.SharedStringB, "BRALERIX_Process.xls", ""))
        {
            try
            {
                DataTable dtable = new DataTable();
                string connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\";Data "
                 + "Source=" + BRALERIX.FormMainBRALERIX.SharedStringB + "BRALERIX_Process.xls";
                OleDbConnection connectionToExcel = new OleDbConnection(connectionString);
                // The same second-sheet choice as LoadTable; fewer than two sheets throws and is
                // logged, returning false.
                string[] excelSheets = GetTableNames(connectionToExcel);
                OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + excelSheets[1] + "]", connectionToExcel);
                adapter.Fill(dtable);
                dtable = TrimEmptyRows(dtable);

                rowCount = dtable.Rows.Count;
                columnCount = dtable.Columns.Count;
                // Assigned before the copy loop, so a failure while copying leaves it non-null
                // with some cells still null.
                replacementTable = new string[rowCount, 2];

                for (int i = 0; i < rowCount; i++)
                {
                    replacementTable[i, 0] = dtable.Rows[i].ItemArray[0].ToString();
                    // A sheet with a single column throws here, since ItemArray has no second
                    // element.
                    replacementTable[i, 1] = dtable.Rows[i].ItemArray[1].ToString();
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.Log("Excel_Class: Error in Process: " + ex.ToString());
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Runs the rows of replacementTable from index 1 on, each on the output of the previous one,
    /// then ApplyRegexPatterns and TitleCaseWords. Without a loaded table the input is returned as
    /// is and the built-in patterns are skipped too.
    /// </summary>
    internal string ApplyReplacements(string strCommand1)
    {
        string strCommand = strCommand1;
        string output = strCommand;
        if (replacementTable != null)
        {
            try
            {
                // 1st row is always column names

                if (rowCount > 1 && columnCount > 1)
                {
                    bool bol_KeepGoing = true;
                    int i = 1;
                    string cap = "";
                    string rep = "";
                    // The first row with an empty pattern or replacement ends the pass, so rows
                    // below it are never applied.
                    while (bol_KeepGoing && i < rowCount)
                    {
                        // Get strings that need character replacing
                        cap = replacementTable[i, 0].ToString();
                        rep = replacementTable[i, 1].ToString();
                        if (cap.Length > 0 && rep.Length > 0)
                        {
                            // The patterns come from the workbook and run with default options, so
                            // they are case-sensitive. An invalid pattern throws and skips all
                            // remaining rows.
                            output = Regex.Replace(strCommand, cap, rep);
                            strCommand = output;
                        }
                        else
                        {
                            bol_KeepGoing = false; // End if no more
                        }
                        i++;
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Log("Excel_Class: Error in Run_Process: " + ex.ToString());
            }
            // Runs even after an exception in the table pass, on whatever output had reached at
            // that point.
            this.ApplyRegexPatterns(ref output); // Execute
            this.TitleCaseWords(ref output); // Execute

            return output;
        }
        else
        {
            return strCommand1;
        }
    }
    /// <summary>
    /// Applies the ReplacementPatterns rows in index order, each on the output of the previous one,
    /// so a later row sees only what earlier rows left. An exception ends the whole pass but keeps
    /// the changes made so far.
    /// </summary>
    internal void ApplyRegexPatterns(ref string strCommand)
    {
        try
        {
            // When the recognizer is ready, row 0, the DIAL rule, is skipped.
            int start = BRALERIX.FormMainBRALERIX.IsRecognizerReady ? 1 : 0;
            // Length counts both columns, so halving it gives the 105 rows.
            for (int i = start; i < ReplacementPatterns.Length / 2; i++) // Replace
            {
                // Only $ sequences are special in .NET replacement text, so <AND>, brackets and
                // other symbols in column 1 are inserted literally.
                strCommand = Regex.Replace(strCommand, ReplacementPatterns[i, 0], ReplacementPatterns[i, 1]);
            }
        }
        catch (Exception erry)
        {
            ErrorLogger.Log("Excel_Class: swap_Clean Problem: " + erry.ToString());
        }
    }
    /// <summary>
    /// Rewrites each listed keyword found in the text in title case. Example: "PAUSES" becomes
    /// "Pauses".
    /// </summary>
    internal void TitleCaseWords(ref string strText)
    {
        TextInfo myTI = new CultureInfo("en-US", false).TextInfo; // Initialize
        // Matching is case-sensitive, so only these exact spellings are found. At each position
        // the first alternative that matches wins, which keeps longer entries such as
        // PRESS_AND_RELEASE_SEND_MACRO from being cut short by PRESS_UP.
        string strSearchFor = @"PAUSES|LOAD|PRESS_UP|PRESS_DOWN|WAITS|PRESS_AND_RELEASE_SEND_MACRO|PRESS_AND_RELEASE_MESSAGE|" +
            @"PRESS_AND_RELEASE_MILGB_MESSAGE|SEND|diallup|dialldn|DOWN_LIMIT|AUTO_ADD_DIRECTED_PAUSES|DELAY";
        // All matches are collected before any replacement, so rewriting the text does not change
        // the list being walked.
        MatchCollection mtch = Regex.Matches(strText, strSearchFor);
        for (int i = 0; i < mtch.Count; i++)
        {
            string strThis = myTI.ToTitleCase(mtch[i].ToString().ToLower());
            // String.Replace changes every occurrence of the matched text, including inside longer
            // words. A repeat of a word already rewritten finds nothing left to change.
            strText = strText.Replace(mtch[i].ToString(), strThis); // Convert to Title Case The Excel Command
        }
    }
}
