using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Otimiza.Utils
{
    /// <summary>Tipo de logon do Windows (LogonUser).</summary>
    public enum LogonType
    {
        Interactive = 2,
        Network = 3,
        Batch = 4,
        Service = 5,
        NetworkCleartext = 8,
        NewCredentials = 9
    }

    /// <summary>Provedor de logon do Windows (LogonUser).</summary>
    public enum LogonProvider
    {
        Default = 0,
        WinNT35 = 1,
        WinNT40 = 2,
        WinNT50 = 3
    }

    /// <summary>
    /// Acessa recursos (pastas de rede) com outra credencial entre Enter e Leave. Fora do Windows não há
    /// personificação: o acesso segue com o usuário do processo.
    /// </summary>
    public class ImpersonationContext
    {
        private readonly string _dominio, _usuario, _senha;
        private readonly LogonType _logonType;
        private readonly LogonProvider _logonProvider;
        private WindowsImpersonationContext _context;

        public ImpersonationContext(string dominio, string usuario, string senha, LogonType logonType, LogonProvider logonProvider)
        {
            _dominio = dominio; _usuario = usuario; _senha = senha;
            _logonType = logonType; _logonProvider = logonProvider;
        }

        public void Enter()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            IntPtr token;
            if (!LogonUser(_usuario, _dominio, _senha, (int)_logonType, (int)_logonProvider, out token))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            _context = WindowsIdentity.Impersonate(token);
        }

        public void Leave()
        {
            if (_context != null) _context.Undo();
            _context = null;
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string usuario, string dominio, string senha, int logonType, int logonProvider, out IntPtr token);
    }
}
