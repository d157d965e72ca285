/*
 * Sends mail in one of two ways. Send builds a MailMessage and delivers it directly over SMTP with
 * SSL on port 587, signing in with the sender address. SendExternal hands delivery to the user's
 * mail program through a mailto link.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;

public class EmailSender{

    public void Send(string fromAddress, string toAddress, string subject, string body)
    {        

        MailMessage email = new MailMessage();
        email.From = new MailAddress(fromAddress);
        email.To.Add(toAddress);
        email.Subject = subject;
        email.Body = body;
        
		SmtpClient mySmtpClient = new SmtpClient("smtp.gmail.com");
        mySmtpClient.Port = 587;
        mySmtpClient.Credentials = new NetworkCredential(fromAddress, "SMTP_PASSWORD");
        mySmtpClient.EnableSsl = true;

        mySmtpClient.Send(email);

    }
    
    public void SendExternal(string fromAddress, string toAddress, string subject, string body)
    {
		// The subject and body are appended to the link exactly as they are given.
		Application.OpenURL("mailto:" + toAddress + "?subject=" + subject + "&body=" + body);
    }

}
