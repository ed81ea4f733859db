/*
 * Reads plate text from an image through a late-bound COM object, created from a ProgID string
 * with Activator.CreateInstance. Every call to that object goes through Type.InvokeMember with a
 * method name, so a wrong name or argument type fails only at run time. A caller first supplies
 * settings, either through the constructor or the Parametros setter, which both push all values to
 * the object. The caller then loads an image with one of the SetImage overloads and calls Read or
 * ReadMoto to get the recognized string. Each ReadPlate creates its COM instance once and reuses
 * it for every later call.
 */
using System;
using System.Reflection;
using System.Timers;
using System.Threading;

using Otimiza.Utils;

using SIV.Library.MPI.Preferencias.OCR;

namespace SIV.Library.MPI.OCR
{
    public class ReadPlate
    {
        /// <summary>
        /// Type object used both to create the COM instance and to dispatch every late-bound call
        /// made on it.
        /// </summary>
        private Type _lookarType;
        /// <summary>
        /// Created once in the constructor; all settings and images are applied to this same
        /// instance, so they persist between Read calls.
        /// </summary>
        private object _lookarObj;

        private ParametrosOCR _parametros;

        /// <summary>
        /// Assigning pushes every value of the new settings to the COM object at once; assigning
        /// null throws, because SetProperties reads each field of it.
        /// </summary>
        public ParametrosOCR Parametros { get { return _parametros; } set { _parametros = value; SetProperties(); } }

        public ReadPlate()
        {
            // No settings are sent here; the COM object keeps whatever values it starts with until
            // Parametros is assigned.
            _parametros = null;

            _lookarType = SDC.ProgIdTypes.GetTypeFromProgID("SDC.Lookar");

            //We load and object to work with
            _lookarObj = Activator.CreateInstance(_lookarType);
        }

        public ReadPlate(ParametrosOCR parametros)
        {
            _parametros = parametros;

            _lookarType = SDC.ProgIdTypes.GetTypeFromProgID("SDC.Lookar");

            //We load and object to work with
            _lookarObj = Activator.CreateInstance(_lookarType);

            // Settings are pushed only after the instance exists, because SetProperties calls into
            // it.
            SetProperties();
        }

        #region Properties

        /// <summary>
        /// Copies each ParametrosOCR value to the COM object under a fixed property name, using the
        /// setter overload that matches its C# type (int, string or float). Names must match what
        /// the object expects exactly, including the lowercase-prefixed nMinObj and nMaxObj.
        /// </summary>
        private void SetProperties()
        {
            SetPropertyIntegerValue("IMAGE_WIDTH", _parametros.ImageWidth);
            SetPropertyIntegerValue("IMAGE_HEIGHT", _parametros.ImageHeight);
            SetPropertyIntegerValue("INVERT_IMAGE", _parametros.InvertImage);
            SetPropertyIntegerValue("RESIZE_IMAGE", _parametros.ResizeImage);
            SetPropertyIntegerValue("TOP_LINES", _parametros.TopLines);
            SetPropertyIntegerValue("BOTTOM_LINES", _parametros.BottomLines);
            SetPropertyIntegerValue("KEEP_ASPECT", _parametros.KeepAspect);
            SetPropertyIntegerValue("TIMEOUT", _parametros.Timeout);

            SetPropertyStringValue("SYNTAX", _parametros.Syntax);
            SetPropertyStringValue("RECOG_METHOD", _parametros.RecogMethod);

            SetPropertyFloatValue("HOBJ", _parametros.Hobj);
            SetPropertyFloatValue("OPCT", _parametros.Opct);
            SetPropertyFloatValue("OTOL", _parametros.Otol);

            SetPropertyIntegerValue("VOLUME", _parametros.Volume);
            SetPropertyIntegerValue("BBW", _parametros.Bbw);
            SetPropertyIntegerValue("BBH", _parametros.Bbh);
            SetPropertyIntegerValue("BBT", _parametros.Bbt);

            SetPropertyIntegerValue("nMinObj", _parametros.NMinObj);
            SetPropertyIntegerValue("nMaxObj", _parametros.NMaxObj);
        }
        
        /// <summary>
        /// Boxes the name and value into the argument array that InvokeMember passes positionally
        /// to the two-argument setPropertyValue call.
        /// </summary>
        private void SetPropertyIntegerValue(string name, int value)
        {
            object[] Parameters = new object[2];
            Parameters[0] = name;
            Parameters[1] = value;

            _lookarType.InvokeMember("setPropertyValue", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }

        private int GetPropertyIntegerValue(string name)
        {
            object[] Parameters = new object[1];
            Parameters[0] = name;

            // The returned object is unboxed straight to int, so any other boxed type coming back
            // from the call throws InvalidCastException.
            return (int)_lookarType.InvokeMember("getPropertyValue", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }

        private void SetPropertyStringValue(string name, string value)
        {
            object[] Parameters = new object[2];
            Parameters[0] = name;
            Parameters[1] = value;

            _lookarType.InvokeMember("setPropertyValue", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }

        private string GetPropertyStringValue(string name)
        {
            object[] Parameters = new object[1];
            Parameters[0] = name;

            return (string)_lookarType.InvokeMember("getPropertyValue", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }

        private void SetPropertyFloatValue(string name, float value)
        {
            object[] Parameters = new object[2];
            Parameters[0] = name;
            Parameters[1] = value;

            _lookarType.InvokeMember("setPropertyValue", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }

        private float GetPropertyFloatValue(string name)
        {
            object[] Parameters = new object[1];
            Parameters[0] = name;

            return (float)_lookarType.InvokeMember("getPropertyValue", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }

        #endregion

        public string Read()
        {
            // Runs recognition with no arguments on whatever image was set last; the result is
            // cast to string, so a null from the call comes back as null.
            return (string)_lookarType.InvokeMember("lookar", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, null);
        }
        
        public string ReadMoto()
        {
            // Same as Read but calls the separate lookar_moto method, with the same image and
            // settings.
            return (string)_lookarType.InvokeMember("lookar_moto", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, null);
        }

        public void SetImage(string filename)
        {
            Object[] Parameters = new Object[1];
            Parameters[0] = filename;

            _lookarType.InvokeMember("setImageFromFile", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);
        }
        
        public void SetImage(System.Drawing.Bitmap img)
        {
            Object[] Parameters = new Object[2];
            // The bitmap goes to the object as a byte array made by a helper, plus a second
            // argument holding {width, height}; for example, a 320x240 bitmap sends {320, 240}.
            byte[] Imagem = ImageUtil.GetArrayFrom(img);
            Parameters[0] = Imagem;

            int[]  imgSize = {img.Width, img.Height};
            Parameters[1] = imgSize;

            _lookarType.InvokeMember("setImageFromString", System.Reflection.BindingFlags.InvokeMethod, null, _lookarObj, Parameters);            
        }
    }
}
