/*
 * Turns the rows of an IDataReader into Unicode XML documents and passes each document's bytes,
 * with the table name, to the OnSendDataToServer event. ReadAndQueue drives the work.
 * StartupDocument writes the MachineDB root carrying the serial, a Table element and a Fields list
 * from the reader's schema, then opens Rows. Rows are appended as r elements holding c values.
 * CloseDocAndAddToQueue closes the document and raises the event. Large readers are split into
 * several documents, and each one repeats the header.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;

namespace MILEDEX.DatabaseAdminCe
{
	public class MiledexDbToXml
	{
		internal const string MILEDEX_NAMESPACE="http://www.schema-host.example/Rennodex/DBSchema/";
		internal const string XMLCONVERT_TOSTRING_DATE_FORMAT="yyyy-MM-ddTHH:mm:ss";
		internal const string SCHEMA_TABLE_COLUMN_NAME_ProviderType="ProviderType";
		internal const string SCHEMA_TABLE_COLUMN_NAME_ColumnName="ColumnName";
		internal const string SCHEMA_TABLE_COLUMN_NAME_ColumnSize="ColumnSize";
		internal const string SCHEMA_TABLE_COLUMN_NAME_ColumnOrdinal="ColumnOrdinal";
		internal const string TABLE_FIELD_AddedByMachine="AddedByMachine";

		internal const string ELEMENT_MachineDB = "MachineDB";
		internal const string ELEMENT_Rows = "Rows";
		internal const string ELEMENT_Row = "r";
		internal const string ELEMENT_Column = "c";
		internal const string ELEMENT_Fields = "Fields";
		internal const string ELEMENT_Field = "f";
		internal const string ELEMENT_Table = "Table";

		internal const string ATTRIBUTE_Serial = "Serial";
		internal const string ATTRIBUTE_TableName = "TableName";
		internal const string ATTRIBUTE_ProviderType = "ProviderType";
		internal const string ATTRIBUTE_ColumnSize = "ColumnSize";
		internal const string ATTRIBUTE_ColumnOrdinal = "ColumnOrdinal";
		
		/// <summary>
		/// Leaves MachineDB, Table and Rows open, with Fields already closed, so the caller can
		/// append r elements directly. The field list is rebuilt from the reader's schema table on
		/// each call, so the reader must still be open.
		/// </summary>
		private void StartupDocument(XmlTextWriter theWriter,string tableName,string machineSerial,IDataReader rdr)
			{
					theWriter.WriteStartDocument();
					theWriter.WriteStartElement("",ELEMENT_MachineDB,MILEDEX_NAMESPACE);
						theWriter.WriteStartAttribute("",ATTRIBUTE_Serial,"");
						theWriter.WriteString(machineSerial);
						theWriter.WriteEndAttribute();

						theWriter.WriteStartElement(ELEMENT_Table);
							theWriter.WriteStartAttribute("",ATTRIBUTE_TableName,"");
							theWriter.WriteString(tableName);
							theWriter.WriteEndAttribute();

							theWriter.WriteStartElement(ELEMENT_Fields);

								foreach(DataRow schemRow in rdr.GetSchemaTable().Rows)
								{
									theWriter.WriteStartElement(ELEMENT_Field);
									theWriter.WriteStartAttribute("",ATTRIBUTE_ProviderType,"");
									theWriter.WriteString(schemRow[SCHEMA_TABLE_COLUMN_NAME_ProviderType].ToString());
									theWriter.WriteEndAttribute();
									
									theWriter.WriteStartAttribute("",ATTRIBUTE_ColumnSize,"");
									theWriter.WriteString(schemRow[SCHEMA_TABLE_COLUMN_NAME_ColumnSize].ToString());
									theWriter.WriteEndAttribute();
									
									theWriter.WriteStartAttribute("",ATTRIBUTE_ColumnOrdinal,"");
									theWriter.WriteString(schemRow[SCHEMA_TABLE_COLUMN_NAME_ColumnOrdinal].ToString());
									theWriter.WriteEndAttribute();
									
									theWriter.WriteString(schemRow[SCHEMA_TABLE_COLUMN_NAME_ColumnName].ToString());
									theWriter.WriteEndElement();
								}

							theWriter.WriteEndElement();

					theWriter.WriteStartElement(ELEMENT_Rows);//At this point we are ready to write rows.
			}
		
		private void CloseDocAndAddToQueue(MemoryStream memStream,XmlTextWriter theWriter,string tableName)
			{
				// The two end calls close Rows and Table, and WriteEndDocument closes the
				// remaining MachineDB root. ToArray still returns the bytes after Close has closed
				// the stream.
				theWriter.WriteEndElement();
					theWriter.WriteEndElement();
				theWriter.WriteEndDocument();
				theWriter.Close();

				byte [] queueMsg=memStream.ToArray();
				
				// The event is raised without a null check, so a handler must be attached before
				// ReadAndQueue runs.
				OnSendDataToServer(queueMsg,tableName,"");
			}

		public event SendDataToServerDelegate OnSendDataToServer;

		// writes a data reader to the persistent queue in the MILEDEX 
		// XML schema
		public void ReadAndQueue(string machineSerial,string tableName,IDataReader rdr)
		{
			MemoryStream memStream=new MemoryStream(1024);
			XmlTextWriter xmlWriter=new XmlTextWriter(memStream,System.Text.Encoding.Unicode);
			StartupDocument(xmlWriter,tableName,machineSerial,rdr);

			int columnCount=rdr.FieldCount;
			object currentfieldValue;
			int writtenRows=0;
			while(rdr.Read())
			{
				writtenRows+=1;
				xmlWriter.WriteStartElement(ELEMENT_Row);
				// Every column yields a c element, which is empty for DBNull, so each value keeps
				// its position within the row.
				for(int index=0;index<columnCount;index+=1)
				{
					currentfieldValue=rdr.GetValue(index);
					xmlWriter.WriteStartElement(ELEMENT_Column);
					if(!(currentfieldValue is System.DBNull))
					{
						string valueString;
						// Matching on the type name sends the common types through XmlConvert for
						// culture-invariant text. DateTime uses a format with no fractional
						// seconds or time zone, so those parts are dropped. Other types fall back
						// to their own ToString.
						switch(currentfieldValue.GetType().Name)
						{
							case "Int32":
								valueString=XmlConvert.ToString((Int32)currentfieldValue);
								break;
							case "Int64":
								valueString=XmlConvert.ToString((Int64)currentfieldValue);
								break;
							case "String":
								valueString=(String)currentfieldValue;
								break;
							case "DateTime":
								valueString=XmlConvert.ToString((DateTime)currentfieldValue,XMLCONVERT_TOSTRING_DATE_FORMAT);
								break;
							case "Double":
								valueString=XmlConvert.ToString((Double)currentfieldValue);
								break;
							case "Boolean":
								valueString=XmlConvert.ToString((Boolean)currentfieldValue);
								break;
							case "Guid":
								valueString=XmlConvert.ToString((Guid)currentfieldValue);
								break;
							default:
								valueString=currentfieldValue.ToString();
								break;
						}//switch(currentfieldValue.GetType().Name)
						xmlWriter.WriteString(valueString);
					}//if(!(currentfieldValue is System.DBNull))
					xmlWriter.WriteEndElement();//end column element
				}//for(int index=0;index<columnCount;index+=1)
				xmlWriter.WriteEndElement();//end row element
				
				// The count is raised before this check, so each full batch holds 501 rows. For
				// example, 1200 rows give documents of 501, 501 and 198 rows.
				if(writtenRows>500)
				{
					//UnAtteneded this file will take up all Mem in the CE Device when trying to write XML.
					//Let's make smaller updates on the server instead!
					CloseDocAndAddToQueue(memStream,xmlWriter,tableName);
					writtenRows=0;
					// A fresh stream and writer are needed because the previous writer was closed
					// together with its stream.
					memStream=new MemoryStream(1024);
					xmlWriter=new XmlTextWriter(memStream,System.Text.Encoding.Unicode);
					StartupDocument(xmlWriter,tableName,machineSerial,rdr);
				}

			}//while(rdr.Read())

			// This final send runs even when no rows remain. An empty reader still yields one
			// document with only its field list. A row count that is a multiple of 501 ends with
			// an empty Rows document.
			CloseDocAndAddToQueue(memStream,xmlWriter,tableName);

		}
	}
}
