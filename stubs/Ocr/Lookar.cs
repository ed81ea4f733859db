// Stands in for the plate OCR COM engine "SDC.Lookar" (created late-bound by ReadPlate), and for COM
// activation by ProgID, which Mono lacks. The image goes to Tesseract (Debian tesseract-ocr), run as a
// process; the engine answers the letters and digits it read.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SDC
{
    [ComVisible(true), ProgId("SDC.Lookar")]
    public class Lookar
    {
        private readonly Dictionary<string, object> _propriedades = new Dictionary<string, object>();
        private string _arquivo;

        public void setPropertyValue(string nome, object valor) { _propriedades[nome] = valor; }

        public object getPropertyValue(string nome) { return _propriedades[nome]; }

        public void setImageFromFile(string arquivo) { _arquivo = arquivo; }

        /// <summary>Imagem codificada (bytes de um arquivo de imagem) e {largura, altura}.</summary>
        public void setImageFromString(byte[] imagem, int[] tamanho)
        {
            _arquivo = Path.Combine(Path.GetTempPath(), "lookar-" + Guid.NewGuid().ToString("N") + ".img");
            File.WriteAllBytes(_arquivo, imagem);
        }

        /// <summary>Placa de uma linha.</summary>
        public string lookar() { return Ler("7"); }

        /// <summary>Placa de moto: duas linhas lidas como uma.</summary>
        public string lookar_moto() { return Ler("6"); }

        private string Ler(string psm)
        {
            var info = new ProcessStartInfo("tesseract", string.Format("\"{0}\" stdout --psm {1}", _arquivo, psm))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true
            };
            using (Process p = Process.Start(info))
            {
                p.ErrorDataReceived += delegate { };
                p.BeginErrorReadLine();
                string lido = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                var placa = new StringBuilder();
                foreach (char c in lido.ToUpperInvariant())
                    if ((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')) placa.Append(c);
                return placa.ToString();
            }
        }
    }

    /// <summary>Tipo COM pelo ProgID; sem registro COM (ou sem COM, no Mono), a classe deste assembly com esse ProgId.</summary>
    internal static class ProgIdTypes
    {
        public static Type GetTypeFromProgID(string progId)
        {
            try
            {
                Type tipo = Type.GetTypeFromProgID(progId);
                if (tipo != null) return tipo;
            }
            catch (NotImplementedException) { }
            foreach (Type tipo in typeof(ProgIdTypes).Assembly.GetTypes())
            {
                var atributo = (ProgIdAttribute)Attribute.GetCustomAttribute(tipo, typeof(ProgIdAttribute));
                if (atributo != null && atributo.Value == progId) return tipo;
            }
            return null;
        }
    }
}
