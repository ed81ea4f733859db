/*
 * Loads a read-only name-value list that maps each id (Guid) to its Nome, using one stored
 * procedure call. Get(initialValue) inserts a leading pair keyed by Guid.Empty with the given
 * text, ahead of the database rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.CoresSerpro
{
  [Serializable()]
  public class CorSerproListValue : NameValueListBase<Guid, string>
  {
    private CorSerproListValue()
    {
      /* require use of factory methods */
    }

    public static CorSerproListValue Get()
    {
      return DataPortal.Fetch<CorSerproListValue>(new FilterCriteria());
    }

    public static CorSerproListValue Get(string initialValue)
    {
      return DataPortal.Fetch<CorSerproListValue>(new FilterCriteria(initialValue));
    }

    [Serializable()]
    private class FilterCriteria
    {
      public bool InitialValueEnabled;

      public string InitialValue = string.Empty;
      /// <summary>
      /// Passing an initial value switches on the leading entry. The parameterless constructor
      /// leaves it off.
      /// </summary>
      public FilterCriteria(string initialValue)
      {
        this.InitialValue = initialValue;
        this.InitialValueEnabled = true;
      }

      public FilterCriteria()
      {
      }
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // List events are suppressed while the list is built, then raised again after loading.
      // Failures in Open are not wrapped here, unlike in the other loaders.
      this.RaiseListChangedEvents = false;
      using (var cn = new SqlConnection(Database.MELMELINConnection))
      {
        using (var cm = cn.CreateCommand())
        {
          cn.Open();

          cm.CommandType = CommandType.StoredProcedure;
          cm.CommandText = "SivWin_TabelaCorSerpro_GetListValue";

          using (var dr = new SafeDataReader(cm.ExecuteReader()))
          {
            // NameValueListBase rejects Add while read-only, so the flag is lowered only for the
            // duration of the load. For example, Get("Select") yields (Guid.Empty, "Select")
            // followed by each row's (Id, Nome).
            this.IsReadOnly = false;
            if(criteria.InitialValueEnabled == true)
            {
              this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
            }
            
            while (dr.Read())
            {
              this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
            }

            this.IsReadOnly = true;
          }
        }
      }
      this.RaiseListChangedEvents = true;
    }
  }
}
