/*
 * Puts a signed security policy into the current AppDomain's data slot, but only after its
 * signature is verified. The one-argument overload builds a verifier from an RSA public key
 * embedded as a resource, plus the hash method and signature carried by the policy. It then passes
 * the policy to the overload that clears the slot, runs the verifier and stores the raw policy
 * bytes under SecurityPolicyKey. Any rejection or failure leaves the slot empty and is only
 * logged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Policy;

using PrideMex.Util;
using PrideMex.Util.Deployment;

namespace PrideMex.Hosting
{
    public static class SecurityPolicyMarshaller
    {
        public const string SecurityPolicyKey = "{E6F357CB-94EB-4D6A-B023-99D925F07CCA}";

        public static void SetSecurityPolicy(JaltetraSecurityPolicy policy )
        {
            ValidateSecurityPolicyHandler validatePolicy = p => {
                bool isValid = false;
                var rsa = new RSACryptoServiceProvider(new CspParameters { ProviderType = 1 });//1 is the prov_rsa_full

                using (var reader = new StreamReader(typeof(SecurityPolicyMarshaller).Assembly.GetManifestResourceStream("PrideMex.Hosting.public.xml")))
                {
                    var publicKey = reader.ReadToEnd();

                    //import the public key
                    rsa.FromXmlString(publicKey);

                    //verify hash against signature
                    using (var hasher = HashAlgorithm.Create(p.HashMethod))
                    {
                        // Hashes the policy from the outer call; through this overload it is the
                        // same object as p.
                        byte[] computedHash = hasher.ComputeHash(policy.Policy);
                        // A mismatched signature returns false; an unrecognised hash name ends in
                        // an exception that the caller logs.
                        isValid = rsa.VerifyHash(computedHash, p.HashMethod, p.Signature);
                    }
                }
                return isValid;
            };

            SetSecurityPolicy(policy, validatePolicy);
        }

        public static void SetSecurityPolicy(JaltetraSecurityPolicy policy, ValidateSecurityPolicyHandler validator)
        {
            AppDomain current = AppDomain.CurrentDomain;
            // Cleared first, so a missing, invalid or failing policy never leaves an earlier one
            // in place.
            current.SetData(SecurityPolicyKey, null);
            if (policy == null || !policy.ContainsPolicy()) { return; }

            try
            {
                if (validator(policy))
                {
                    // Only the raw policy bytes are stored; code that reads the slot finds them by
                    // SecurityPolicyKey.
                    current.SetData(SecurityPolicyKey, policy.Policy);

                    Logger.WriteLine(Logger.LOG_INFO, "Setting security policy for AppDomain : {0}", current.FriendlyName);
                }
                else
                {
                    Logger.WriteLine(Logger.LOG_ERROR, "Not setting security policy for AppDomain : {0}, signature is not valid", current.FriendlyName);
                }

            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.LOG_ERROR, "Could not validate security policy signature due to error -> {0}", e);
            }
        }

        /// <summary>
        /// Returns true to accept the policy; exceptions it throws are caught and logged by
        /// SetSecurityPolicy.
        /// </summary>
        public delegate Boolean ValidateSecurityPolicyHandler(JaltetraSecurityPolicy policy);
    }
}
