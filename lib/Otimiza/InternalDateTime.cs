using System;
using System.Runtime.InteropServices;

namespace Otimiza
{
    /// <summary>Data e hora do sistema, lidas num único ponto.</summary>
    public static partial class InternalDateTime
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }

        public static DateTime Today
        {
            get { return DateTime.Today; }
        }
    }

    /// <summary>Ajuste do relógio do computador.</summary>
    public static partial class SystemTime
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort Ano, Mes, DiaSemana, Dia, Hora, Minuto, Segundo, Milissegundo;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME horario);

        /// <summary>
        /// Acerta o relógio local do Windows para <paramref name="dataHora"/>. Fora do Windows o
        /// relógio é do sistema operacional e fica como está.
        /// </summary>
        public static void SetSystemTime(DateTime dataHora)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            SYSTEMTIME horario = new SYSTEMTIME
            {
                Ano = (ushort)dataHora.Year, Mes = (ushort)dataHora.Month, DiaSemana = (ushort)dataHora.DayOfWeek, Dia = (ushort)dataHora.Day,
                Hora = (ushort)dataHora.Hour, Minuto = (ushort)dataHora.Minute, Segundo = (ushort)dataHora.Second, Milissegundo = (ushort)dataHora.Millisecond
            };
            SetLocalTime(ref horario);
        }
    }
}
