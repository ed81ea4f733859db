using System;
using System.IO;
using System.Net.Mail;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace Otimiza
{
    /// <summary>Validações de formato.</summary>
    public static partial class Validations
    {
        /// <summary>Verdadeiro quando o texto é um único endereço de e-mail válido, ou está vazio (nada a validar).</summary>
        public static bool EmailValid(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return true;
            try
            {
                return new MailAddress(email).Address == email;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Guid em 22 caracteres: Base64 dos 16 bytes, sem o "==" final, com '-' e '_' no lugar de
    /// '+' e '/' (pode ir em nomes de arquivo).
    /// </summary>
    [Serializable]
    public partial struct ShortGuid
    {
        private readonly Guid _guid;
        private readonly string _value;

        public ShortGuid(Guid guid)
        {
            _guid = guid;
            _value = Convert.ToBase64String(guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }

        public static ShortGuid New(Guid guid)
        {
            return new ShortGuid(guid);
        }

        public Guid Guid
        {
            get { return _guid; }
        }

        public override string ToString()
        {
            return _value ?? new ShortGuid(Guid.Empty)._value;
        }
    }
}

namespace Otimiza.Serialization
{
    /// <summary>Formato do arquivo.</summary>
    public enum SerializationType
    {
        Binary,
        Xml
    }

    /// <summary>Objeto guardado em arquivo e carregado de volta.</summary>
    [Serializable]
    public abstract partial class SerializableBase<T> where T : SerializableBase<T>
    {
        /// <summary>Carrega o objeto gravado no arquivo <paramref name="fileName"/> no formato informado.</summary>
        public static T Load(string fileName, SerializationType serializationType)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                if (serializationType == SerializationType.Xml)
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
