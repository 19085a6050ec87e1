using System;
using System.Text;
using System.Security.Principal;

namespace Talrotro.Messaging
{

    /// <summary>
    /// Named pipe connection information object
    /// </summary>
    public struct NamedPipeConnectionInfo
    {
        public string PipeName;
        public bool AllowAllUsers;
        public string SecurityDescriptor;


        /// <summary>
        /// Get security descriptor string allowing access by all users and low integrity processes
        /// </summary>
        /// <returns>
        /// Security descriptor string value
        /// </returns>
        public static string GetAllowAllAndLowIntegritySecurityDescriptorString()
        {
            // The final security descriptor string.
            StringBuilder securityDescriptorStringBuilder = new StringBuilder();
    
            // Set the mandatory integrity label for the security descriptor to low.
            //
            // The mandatory integrity-level label "(ML;;NW;;;LW)" is used to accomplish
            // this. This label includes the following fields, each preceded by a 
            // semi-colon:
            //   (ML the string identifier for the integrity label.
            //   ;; 1 = flags that control integrity policy inheritance and 
            //      request actions.  Not used.
            //   NW 2 = mandatory policy (no write up).
            //   ;; 3 = resource attributes.  Not used.
            //   ;; 4 = object guid.  Not used.
            //   ;; 5 = guid for inheriting objects.  Not used.
            //   LW) 6= string SID for integrity level (LW = low integrity).
            //
            //   For more information on the fields in an ACE (Access Control Entry - what 
            //   we're constructing here) see the "Component ACE String Format" section of 
            //   the MSDN article "Ace Strings" (http://msdn2.microsoft.com/en-us/library/aa374928.aspx).
            securityDescriptorStringBuilder.Append("S:(ML;;NW;;;LW)");
   
            // Set up a dacl with two ACEs.
            securityDescriptorStringBuilder.Append("D:");

            // the following ACEs are composed of six sections separated by a
            // semi-colon and enclosed in parentheses:
            //   ace type: A=allow
            //   ace flags: no inheritance
            //   rights: access mask for the pipe
            //   object guid: none
            //   inherited object guid
            //   account sid: sid of the account(s) to give access to

            // give World access to pipe.
            securityDescriptorStringBuilder.Append("(A;;0x12019b;;;WD)");
            
            // Give the Owner of this process (the server) full access (read + modify)
            securityDescriptorStringBuilder.AppendFormat("(A;;0x12019f;;;{0})", WindowsIdentity.GetCurrent().Owner.Value);

            // The label section comes first and the DACL second, with the world entry ahead of the
            // owner entry.
            return securityDescriptorStringBuilder.ToString();
        }

    }


    /// <summary>
    /// TCP socket connection information object
    /// </summary>
    public struct TcpSocketConnectioninfo
    {
        public string Host;
        public int Port;
        public int Backlog;
    }

    /// <summary>
    /// Encapsulates all information related to establishing a connection
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionType Type;
        public ConnectionMode Mode;
        public NamedPipeConnectionInfo PipeInfo;
        public TcpSocketConnectioninfo SocketInfo;

        public ConnectionInfo() { }

        /// <summary>
        /// The two info fields are structs, so they are copied by value.
        /// </summary>
        public ConnectionInfo(ConnectionInfo other)
        {
            Type = other.Type;
            Mode = other.Mode;
            PipeInfo = other.PipeInfo;
            SocketInfo = other.SocketInfo;
        }

        public override string ToString()
        {
            // Any mode other than Server is reported as "client".
            string mode = (Mode == ConnectionMode.Server) ? "server" : "client";
            switch(Type)
            {
                case ConnectionType.NamedPipe:
                    return String.Format("[pipe][{0}][{1}]", PipeInfo.PipeName, mode);
                case ConnectionType.TcpSocket:
                    return String.Format("[tcp][{0}:{1}][{2}]",
                        SocketInfo.Host, SocketInfo.Port, mode);
                default:
                    return base.ToString();
            }
        }
    }
}
