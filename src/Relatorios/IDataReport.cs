/*
 * Report data source with two members, each returning a DataSet; SaveXmlSchema also takes a file
 * name.
 */
using System;
using System.Data;

namespace SIV.Library.Relatorios
{
    public interface IDataReport
    {
        DataSet GetDataSetRepresentation();

        DataSet SaveXmlSchema(String fileName);
    }
}
