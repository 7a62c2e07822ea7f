/*
 * Describes one summary section from a control row, by column position 0 to 6: entity, parent
 * entity and their key fields, information domain, process permission and a message. DataSummary
 * attaches the section's data table to Data afterwards.
 */
#region Using directives

using System;
using System.Data;

#endregion

namespace SYMETRO.Entities {
    public class DataSummarySection {
    
        #region Fields
        private string entity ="" ;
        private string parentEntity="";
        private string keyField = "";
        private string parentKeyField="";
        private string informationDomain="";
        private int processPermission;
        private string message="";
        /// <summary>
        /// Public and null until DataSummary assigns the section's table; IsEmpty reads it.
        /// </summary>
        public DataTable Data;
        #endregion

        #region Constructors
        public DataSummarySection( DataRow row ){
                entity = row[0].ToString();
                parentEntity = row[1].ToString();
                keyField = row[2].ToString();
                parentKeyField = row[3].ToString();
                informationDomain= row[4].ToString();
                // A DBNull cell turns into an empty string, so a missing permission becomes 0. Any
                // other text goes to int.Parse, which throws if it is not an integer.
                if( row[5].ToString().Equals("")){
                    processPermission = 0;
                }else{
                    processPermission =int.Parse(row[5].ToString());
                }
                message = row[6].ToString();
        }

        #endregion
        #region public Properties
        public string Entity{
            get{return entity;}
        }
        public string ParentEntity{
            get{return parentEntity;}
        }
        public string KeyField{
            get{return keyField;}
        }
        public string ParentKeyField{
            get{return parentKeyField;}
        }
        public string InformationDomain{
            get{return informationDomain;}
        }
        public int ProcessPermission{
            get{return processPermission;}
        }
        public string Message{
            get{return message;}
        }
        #endregion
	}
}
