/*
 * Declares a logging contract whose six methods each take a message and correlation id, half
 * adding a file name, and return a bool.
 */
using System;

namespace PrideMex.Events
{
    /// <summary>
    ///  Host side events for Basic instrumentation. Instance methods
    /// </summary>
    internal interface ILogProvider
    {
        bool Log(string message, Guid correlationId);
        bool Log(string message, Guid correlationId, string fileName);
        /// <summary>
        /// LogEnter and LogExit share Log's parameters, so one correlation id can tag all three
        /// calls.
        /// </summary>
        bool LogEnter(string message, Guid correlationId);
        bool LogEnter(string message, Guid correlationId, string fileName);
        bool LogExit(string message, Guid correlationId);
        bool LogExit(string message, Guid correlationId, string fileName);
    }
}
