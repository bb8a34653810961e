/*
 * Validates email address syntax against one anchored, case-insensitive regular expression.
 */
using MobileCore.Core.Services.Interfaces;
using System.Text.RegularExpressions;

namespace MobileCore.Core.Services
{
    public class EmailVerificationService : IEmailVerificationService
    {
        public EmailVerificationService()
        {
        }

        public bool VerifyEmail(string emailAddress)
        {
            // https://www.regular-expressions.info/email.html
            return Regex.IsMatch(emailAddress, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
        }
    }
}
