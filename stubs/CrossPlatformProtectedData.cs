// Stand-in for the CrossPlatformProtectedData package, which no registry serves: it holds only the
// members that Security calls and hands the work on to ASP.NET Core Data Protection, whose key ring
// lies in the current user's profile.
using System;

using Microsoft.AspNetCore.DataProtection;

namespace CrossPlatformProtectedData
{
    public enum DataProtectionScope
    {
        CurrentUser
    }

    public static class ProtectedData
    {
        private static readonly IDataProtectionProvider Provider = DataProtectionProvider.Create(nameof(CrossPlatformProtectedData));

        public static byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return CreateProtector(optionalEntropy, scope).Protect(userData);
        }

        public static byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return CreateProtector(optionalEntropy, scope).Unprotect(encryptedData);
        }

        // Data protected with one scope or entropy does not unprotect with another.
        private static IDataProtector CreateProtector(byte[] optionalEntropy, DataProtectionScope scope)
        {
            return Provider.CreateProtector(scope.ToString(), Convert.ToBase64String(optionalEntropy));
        }
    }
}
