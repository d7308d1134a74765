/*
 * Resets dbq once per type and defines a timestamp-and-text pair.
 */
using System;
using System.Windows.Forms;

internal partial class DataViewHost : System.Windows.Forms.UserControl {
    /// <summary>
    /// Runs once, before the type is first used.
    /// </summary>
    static DataViewHost() {
        dbq = 0;
    }

    internal struct TimestampedText {
        internal System.DateTime Timestamp;
        internal string Text;
    }
}
