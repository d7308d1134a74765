/*
 * Logs an exception, flushes the log, then mails its text with the license serial number and part
 * of the machine id, and tells the user it was sent. Any failure along the way is swallowed and
 * reported only as a false return.
 */
using System;
namespace BRALERIX {
    using System.Windows.Forms;
    
    
    internal class MailErrorReporter : ErrorTrapper.IErrorReporter {
        public bool ReportError(Exception ex) {
            try {
                Logger.Log(StringDecoder.DecodeText("ᒮᓛᓛᓘᓛᒽᓛᓊᓙᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                Logger logger = new Logger();
                logger.Flush();
                // If validation yields no ProtectedLicense, license is null and building the body
                // throws, so the method returns false.
                ProtectedLicense license = System.ComponentModel.LicenseManager.Validate(typeof(FormMainBRALERIX), this) as ProtectedLicense;
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeText("ᓅᓍᒔᓅᒗᓅᓍᒔᒖᓅᓠᒔᒖᓅᓠᒔᒖᓅᓠᒔ"));
                
                // Only the first pattern match in the machine id is mailed; without a match s is
                // empty.
                string s = r.Match(ClockSource.GetCurrent().GetMachineId()).ToString();
                
                System.Web.Mail.MailMessage message = new System.Web.Mail.MailMessage();
                message.BodyFormat = System.Web.Mail.MailFormat.Text;
                message.To = StringDecoder.DecodeText("ᒼᓞᓙᓙᓘᓛᓝᒩᒪᓍᓘᓗᓍᓘᒗᓗᓎᓝ");
                message.From = StringDecoder.DecodeText("ᒹᒪᒵᒗᒾᓜᓎᓛᒩᒪᓍᓘᓗᓍᓘᒗᓗᓎᓝ");
                message.Priority = System.Web.Mail.MailPriority.High;
                message.Subject = StringDecoder.DecodeText("ᒹᒪᒵᒉᒮᓛᓛᓘᓛᒽᓛᓊᓙᒉᒖᒉᒾᓗᓑᓊᓗᓍᓕᓎᓍᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗ");
                message.Body = StringDecoder.DecodeText("ᒾᓜᓎᓛᒉᓠᓒᓝᓑᒉᒼᒗᒷᒗᒉ") + license.GetSerialNumber()
                             + StringDecoder.DecodeText("ᑳᑳᓊᓗᓍᒉᒱᓊᓜᓑᒉᒬᓘᓍᓎᒉ") + s
                             + StringDecoder.DecodeText("ᑳᑳᓌᓊᓞᓐᓑᓝᒉᓊᓗᓍᒉᓛᓎᓙᓘᓛᓝᓎᓍᒉᓝᓑᓎᒉᓏᓘᓕᓕᓘᓠᓒᓗᓐᒉᓞᓗᓑᓊᓗᓍᓕᓎᓍᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒣᑳᑳ") + ex.ToString();
                
                // SmtpServer is static, so this setting stays for every later send in the process.
                System.Web.Mail.SmtpMail.SmtpServer = ServiceAddress.Resolve(StringDecoder.DecodeText("ᓖᓊᓒᓕᒗᓊᓍᓘᓗᓍᓘᒗᓗᓎᓝ"));
                System.Web.Mail.SmtpMail.Send(message);
                MessageBox.Show(StringDecoder.DecodeText("ᒽᓑᓎᒉᓛᓎᓙᓘᓛᓝᒉᓑᓊᓜᒉᓋᓎᓎᓗᒉᓜᓎᓗᓝᒗ"), StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᒉᓢᓘᓞᒊ"));
                return true;
            } catch {
                return false;
            }
        }
    }
}
