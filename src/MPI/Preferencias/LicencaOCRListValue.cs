/*
 * Supplies a fixed, read-only list of OCR licence code and description pairs and maps them to and
 * from the LicencaOCR enum by position. Each enum value's number is the index of its entry in the
 * list that Get() builds.
 */
using System;
using Csla;

namespace SIV.Library.MPI.Preferencias
{
    [Serializable()]
    public class LicencaOCRListValue : NameValueListBase<string, string>
    {
        private LicencaOCRListValue(string inicial)
        {
            AddItems(inicial);
        }

        public static LicencaOCRListValue Get()
        {
            return new LicencaOCRListValue(string.Empty);
        }

        public static LicencaOCRListValue Get(string inicial)
        {
            return new LicencaOCRListValue(inicial);
        }

        private void AddItems(string inicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            // A non-empty inicial puts a blank-keyed entry first and shifts the other entries down
            // one place. The static helpers below call Get() without it.
            if(inicial != string.Empty)
                Add(new NameValuePair(string.Empty, inicial));
            Add(new NameValuePair("LC", "ALTATOR"));
            Add(new NameValuePair("OT", "OtimizaOCR"));            
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        public static string GetCodigo(LicencaOCR licenca)
        {
            // The enum's numeric value is used as the list position, so 0 gives the first entry's
            // key, LC.
            var codigoStatus = Get()[(int)licenca].Key;
            return codigoStatus;
        }

        public static string GetValor(LicencaOCR licenca)
        {
            string valor = Get()[(int)licenca].Value;
            return valor;
        }

        public static LicencaOCR GetEnum(string licenca)
        {
            LicencaOCRListValue lista = Get();
            for (int i = 0; i < lista.Count; i++)
                if (lista[i].Key == licenca)
                    return (LicencaOCR)i;
            return LicencaOCR.LookCar;
        }
    }
}
