using System.Management;
using System.Security;
using System.Runtime.Versioning;
using System.Runtime.Hosting;

/// <summary>
/// The list of subsystems we currently support.
/// NOTE: THIS WOULD NEED TO CHANGE IF LOCKDOWN LEVELS CHANGE ON THE CPP SIDE.
/// </summary>
public enum SubSystem : int
{
    /// <summary>
    /// These values must match the native lockdown subsystem numbers, since they cross to the C++
    /// side as ints.
    /// </summary>
    SUBSYS_FILES = 0,
    SUBSYS_NAMED_PIPES = 1,
    SUBSYS_PROCESS = 2,
    SUBSYS_REGISTRY = 3,     //WPF only, not supported in FormsTP Applications
    SUBSYS_SYNC = 4,
    SUBSYS_HANDLES = 5,      //WPF only, not supported in FormsTP Applications

    //KEYGUARD logging
    SUBSYS_SOCKET = 100
}

/// <summary>
/// The list of host-sandbox levels we can run SmartClient application in.
/// </summary>
public enum TokenLevel : int
{ //cpp-equiv enum XECUTION_LEVEL, ResourceLockdown.h
    /// <summary>
    /// Numbers mirror the native execution levels, so reordering or inserting a member breaks the
    /// mapping.
    /// </summary>
    USER_LOCKDOWN = 0,
    USER_RESTRICTED = 1,
    USER_LIMITED = 2,
    USER_INTERACTIVE = 3,
    USER_NON_ADMIN = 4,
    USER_RESTRICTED_SAME_ACCESS = 5,
    USER_UNPROTECTED = 6,
    USER_WPFMIN_LOCKDOWN = 7,
    USER_SOCK_XP_MIN_LOCKDOWN = 8,
    USER_WPFMIN_INITIAL=9,
    /// <summary>
    /// USER_LAST is a bound for range checks, not a real level; new levels go before it and it gets
    /// renumbered.
    /// </summary>
    USER_LAST = 10 //sentinel, must always be last.
}

namespace PrideMex.Hosting
{
    //This delegate should be the same as the delegate used in
    //Sandbox.cs but is duplicated here since the sandbox assembly
    //is not guranteed to be in the same domain as the hosted app.
    public delegate bool HandleGOCallbackHandler(int menuNumber, int flags);

}
