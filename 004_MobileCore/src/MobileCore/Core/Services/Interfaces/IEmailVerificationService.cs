/*
 * Tells whether an email address passes verification, as true or false.
 */
using System;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IEmailVerificationService {
        bool VerifyEmail(String emailAddress);
    }
}
