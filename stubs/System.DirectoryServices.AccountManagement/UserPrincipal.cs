// Stand-in for System.DirectoryServices.AccountManagement, which Mono lacks: there is no directory
// here, so the machine answers as one outside any domain.
using System;

namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalOperationException : Exception
    {
        public PrincipalOperationException(string message) : base(message) { }
    }

    public class UserPrincipal
    {
        public string DistinguishedName { get; private set; }

        public static UserPrincipal Current => throw new PrincipalOperationException("Cette machine n'appartient à aucun domaine.");
    }
}
