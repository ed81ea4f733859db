/*
 * Search criteria object that turns the Nome, Descricao and GenericFilter texts into a SQL WHERE
 * fragment for the report view. GetFilter joins the field conditions with AND, adds an OR group
 * for the generic text, trims the trailing connector and stores the result in Filter, which stays
 * empty until GetFilter runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Csla.Core;
using Csla.Serialization;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.Tabelas.TabelaRelatorios
{
  [Serializable()]
  public class LaudosRelatorioPesquisa : BusinessBase
  {
    private string _filter = string.Empty;
    private string _nome = string.Empty;
    private string _descricao = string.Empty;
    private string _genericFilter = string.Empty;

    public string Filter
    {
      get
      {
        return _filter;
      }
    }
    public string Nome
    {
      get
      {
        return _nome;
      }
      set
      {
        // Setters store the value as given, without trimming or change notification.
        if (!_nome.Equals(value))
        {
          _nome = value;
        }
      }
    }
    public string Descricao
    {
      get
      {
        return _descricao;
      }
      set
      {
        if (!_descricao.Equals(value))
        {
          _descricao = value;
        }
      }
    }
    public string GenericFilter
    {
      get
      {
        return _genericFilter;
      }
      set
      {
        if (!_genericFilter.Equals(value))
        {
          _genericFilter = value;
        }
      }
    }

    private LaudosRelatorioPesquisa()
    { /* Require use of factory methods */ }

    public static LaudosRelatorioPesquisa NewTabelaRelatorioPesquisa()
    {
      return new LaudosRelatorioPesquisa();
    }

    public string GetFilter()
    {
      CultureInfo ci = new CultureInfo("en-US");
      StringBuilder sb = new StringBuilder();

      // Each filled field becomes LIKE '%…%' on the text returned by FilterParser.Parse, followed
      // by AND, so all filled fields must match.
      if (this._nome != string.Empty)
        sb.Append(string.Format("Nome LIKE '%{0}%' AND\r\n", FilterParser.Parse(_nome)));

      if (this._descricao != string.Empty)
        sb.Append(string.Format("Descricao LIKE '%{0}%' AND\r\n", FilterParser.Parse(_descricao)));

      if (this._genericFilter != string.Empty)
      {
        // The generic text is one parenthesised group matching either column; when field
        // conditions precede it, their trailing AND joins them to the group.
        sb.Append("(");
        sb.Append(string.Format("Nome LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
        sb.Append(string.Format("Descricao LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
        sb.Append(")");
      }

      string resultado = sb.ToString();

      // Example: only Nome = "abc" gives "Nome LIKE '%abc%' AND\r\n", which ends in " AND\r\n";
      // removing the last five characters leaves "Nome LIKE '%abc%' ".
      if (resultado != string.Empty && resultado.Substring(resultado.Length - 6, 6) == " AND\r\n")
      {
        resultado = resultado.Remove(resultado.Length - 5, 5);
      }

      // Example: a generic group ends in " OR\r\n)"; removing the four characters "OR\r\n" just
      // before ")" leaves "... LIKE '%x%' )".
      if (resultado != string.Empty && resultado.Substring(resultado.Length - 6, 6) == " OR\r\n)")
      {
        resultado = resultado.Remove(resultado.Length - 5, 4);
      }


      // Cached so that Filter returns the last generated text.
      _filter = resultado;
      return _filter;
    }

  }
}
