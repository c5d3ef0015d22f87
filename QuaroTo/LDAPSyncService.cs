using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Text;
using System.Text.RegularExpressions;


namespace QuaroTo
{
	#region documentation
	/// <summary>
	/// This class acts as an engine for synchronizing LDAP user info
	/// (such as the user's manager, telephone number, etc.) with
	/// the user's record in the iHR Compass database.
	/// 
	/// The LDAPSyncService can be run in a loop as a background service to continuously
	/// keep LDAP synchronized with the database. Alternately, the program can be run
	/// as a command-line executable such as between the hours of 3am and 5am when
	/// the system is less busy and it is necessary to keep iHRC and LDAP in sync.
	/// </summary>
	#endregion
	public class LDAPSyncService: LDAPSyncServiceSettings
	{
		#region public methods

		#region constructor
		public LDAPSyncService(string serviceName) : base (serviceName){}
		#endregion

		#region SyncLDAP
		public void SyncLDAP()
		{
			// When disabled the whole run is skipped, so nothing is read from the database or the
			// directory and nothing is written.
			if (!this.Enable){
				this.LogInformation("Synchronizing LDAP is disabled in the configuration file");
				return;
			}

			//Index of DataValues keyed by PersonIDField
			Hashtable oValuesHashedByPersonField = new Hashtable();


			this.LogInformation("Retrieving values for custom fields");
			//Populate oValuesHashedByPersonField with values for custom fields
			foreach (string tConnection in this.ConnectionStrings){
				new ArrayList();
				oValuesHashedByPersonField.Clear();
				// These lists start with every configured custom field and lose each one found in
				// this database; whatever remains afterwards is reported as missing.
				ArrayList arrCustomSourceFields= new ArrayList(this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.CustomSource));
				ArrayList arrCustomTargetFields= new ArrayList(this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.CustomTarget));
				// Filled only when SkipInactiveEmployees is set and sorted afterwards, because the
				// update path looks up IDs in it with BinarySearch.
				ArrayList arrInactiveEmployees = new ArrayList();
				WelleFen.IListItem[] arrPeople;
				SqlConnection oConnection = WelleFen.Data.OpenConnection(tConnection);
				try{

					// Getting the list of the custom fields
					WellaRia.CustomFieldSelect[] oCustomFieldSelectArray = WellaRia.CustomFields.List(oConnection);

					// Create a Batch to retrieve all employee records.
					Int32 iPersonBatchID = WellaRia.Batches.Prepare(oConnection, WelleFen.TriState.Null);
					// A batch prepared with TriState.Null takes in every person, active or not; it
					// is the list of people used for both directions of the sync.
					arrPeople=WellaRia.Batches.List(oConnection, iPersonBatchID);

					if (this.SkipInactiveEmployees){
						// A second batch prepared with TriState.False collects the inactive
						// people; it is deleted at once because only their keys are needed.
						Int32 iInactiveBatchID = WellaRia.Batches.Prepare(oConnection, WelleFen.TriState.False);
						WelleFen.IListItem[] oInactive = WellaRia.Batches.List(oConnection, iInactiveBatchID);
						foreach (WelleFen.IListItem oItem in oInactive){
							arrInactiveEmployees.Add(oItem.Key);
						}
						WellaRia.Batches.Delete(oConnection, iInactiveBatchID);
						arrInactiveEmployees.Sort();
					}


					//Find all of the custom fields that match our custom fields listed in the configuration block
					foreach (WellaRia.CustomFieldSelect oCustomField in oCustomFieldSelectArray)
					{
						if (this.FieldMappings.Contains(LDAPSyncServiceSettings.FieldTypeEnum.CustomSource, oCustomField.Field)){
							// The field name is lowercased before removal, which assumes the
							// configured list holds lowercase names; a field whose case differs
							// would stay behind and trigger the missing-field error.
							arrCustomSourceFields.Remove(oCustomField.Field.ToLower());
							WellaRia.PersonCustomFieldSelect[] oValues = WellaRia.PersonCustomFields.ListForBatch(oConnection, iPersonBatchID, oCustomField.FieldID, false);
							foreach (WellaRia.PersonCustomFieldSelect oValue in oValues){
								oValuesHashedByPersonField[this.FieldMappings.GetKeyForPersonTypeField(oValue.PersonID, LDAPSyncServiceSettings.FieldTypeEnum.CustomSource, oValue.Field)]= oValue.Value;
							}
						}
						if (this.FieldMappings.Contains(LDAPSyncServiceSettings.FieldTypeEnum.CustomTarget, oCustomField.Field)){
							arrCustomTargetFields.Remove(oCustomField.Field.ToLower());
						}
					}

					// The batch is deleted only on success; if an exception is thrown first, only
					// the connection is disposed.
					WellaRia.Batches.Delete(oConnection, iPersonBatchID);
				}finally{
					if (oConnection != null){
						oConnection.Dispose();
					}
				}

				//If the configuration file listed custom fields that dont exist in the scan batch dB then thats a serious error.
				//Typically this will occur when a developer creates a new app using this service and forgets to create the associated
				//custom fields in their dB. Since this is a background process it may take weeks for an operator to notice.
				if (arrCustomSourceFields.Count > 0){
					string tFields = "";
					foreach (string tField in arrCustomSourceFields){
						tFields = tFields + "," + tField;
					}
					// Substring(1) drops the leading comma; the list is never empty here because
					// Count > 0.
					throw new ApplicationException("Custom fields were listed in the configuration file that could not be found in the database. Add the custom fields to the database or change the configuration file. Field(s)=" + tFields.Substring(1));
				}
				if (arrCustomTargetFields.Count > 0){
					string tFields = "";
					foreach (string tField in arrCustomTargetFields){
						tFields = tFields + "," + tField;
					}
					throw new ApplicationException("Custom fields were listed in the configuration file that could not be found in the database. Add the custom fields to the database or change the configuration file. Field(s)=" + tFields.Substring(1));
				}

				//Populate oValuesHashedByPersonField with values for Intrinsic Fields
				StringBuilder oSqlBdr = new StringBuilder();
				bool bFoundPersonID=false;
				bool bFoundKeyField=false;
				bool bFoundFirstName=false;
				bool bFoundLastName=false;
				foreach (string tField in this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicSource)){
					if (oSqlBdr.Length > 0){
						oSqlBdr.Append(",");
					}
					oSqlBdr.Append("[");
					// A closing bracket is doubled so that a configured field name cannot end the
					// bracketed identifier early.
					oSqlBdr.Append(tField.Replace("]", "]]"));
					oSqlBdr.Append("]");

					if (tField.ToLower() == "personid"){
						bFoundPersonID=true;
					}
					if (tField.ToLower() == this.KeyApexField.ToLower()){
						bFoundKeyField=true;
					}
					if (tField.ToLower() == "first name"){
						bFoundFirstName=true;
					}
					if (tField.ToLower() == "last name"){
						bFoundLastName=true;
					}
				}
				
				// PersonID, the key field and both name fields are always selected, even when they
				// are not mapped. PersonID is read from every row further down, and the key field
				// is needed to match directory users.
				if (bFoundPersonID == false){
					if (oSqlBdr.Length > 0){
						oSqlBdr.Append(",");
					}
					oSqlBdr.Append("PersonID");
				}
				if (bFoundKeyField == false){
					if (oSqlBdr.Length > 0){
						// Unlike the other appends, the opening bracket is added only when
						// something comes before it. It depends on PersonID always being appended
						// first, so the builder is never empty at this point.
						oSqlBdr.Append(",[");
					}
					oSqlBdr.Append(this.KeyApexField.Replace("]", "]]"));
					oSqlBdr.Append("]");
				}
				if (bFoundFirstName == false){
					if (oSqlBdr.Length > 0){
						oSqlBdr.Append(",");
					}
					oSqlBdr.Append("[First Name]");
				}
				if (bFoundLastName == false){
					if (oSqlBdr.Length > 0){
						oSqlBdr.Append(",");
					}
					oSqlBdr.Append("[Last Name]");
				}
				string tQuery = "SELECT " + oSqlBdr.ToString() + " FROM dbo.vwEmployeeAll";
				if (this.SkipInactiveEmployees){
					// With inactive people filtered out here, they have no intrinsic values, and
					// the write-back loop later throws for them unless they are also skipped
					// there.
					tQuery += " WHERE [Active Employee]=1";
				}


				this.LogInformation("Retrieving field values from dbo.vwEmployeeAll: " + tQuery);
				DataTable oDataTable;
				try{
					using (SqlConnection oSqlConnection = WelleFen.Data.OpenConnection(tConnection)){
						SqlCommand oCmd = WelleFen.Data.CreateSqlCommandForCreate(tQuery, oSqlConnection);
						using (System.Data.IDataReader oReader = oCmd.ExecuteReader()){
							oDataTable = WelleFen.Data.ConvertDataReaderToDataTable(oReader);
						}
					}
				}catch(Exception oEx){
					throw new ApplicationException("Error occurred when selecting dbo.vwEmployeeAll: " + tQuery, oEx);
				}

				foreach(DataRow oDBRow in oDataTable.Rows){
					// The cast assumes PersonID comes back as a non-null int; any other column
					// type would make it throw.
					int iPersonID = (int) oDBRow["PersonID"];
					foreach (DataColumn oColumn in oDataTable.Columns){
						// Every column of every row goes into the shared index under a key built
						// from the person, the field type and the column name.
						oValuesHashedByPersonField[this.FieldMappings.GetKeyForPersonTypeField(iPersonID, LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicSource, oColumn.ColumnName)]= oDBRow[oColumn];
					}
				}

				//Import data from LDAP into the intrinsic fields intrinsicSources that are intrinsicTargets.  results are returned
				//as managerResults so that we can make a separate pass on them for setting managers. We cant set the managers immediately
				//because we wont know the employeeid of the manager until all users are loaded.
				if (this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicTarget).Length > 0 ||
					this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.CustomTarget).Length > 0){

					ArrayList oManagerResults = new ArrayList();
					PersonIDHashedByLDAPKey oPersonIDHashedByLDAPKey = new PersonIDHashedByLDAPKey();
					foreach (WelleFen.IListItem oItem in arrPeople){
						// People whose key field value did not come back from the view are left
						// out, so directory users matching them will be treated as new.
						String tKey = this.FieldMappings.GetKeyForPersonTypeField(oItem.Key, LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicSource, this.KeyApexField);
						if (oValuesHashedByPersonField.Contains(tKey)){
							oPersonIDHashedByLDAPKey.Add(oItem.Key, oValuesHashedByPersonField[tKey]);
						}
					}

					this.LogInformation("Hashed " + oPersonIDHashedByLDAPKey.Count + " people");

					//Retrieve from the directory all properties we might need in UpdateEmployee.
					ArrayList arrLDAPProperties = new ArrayList();
					arrLDAPProperties.Add("givenName");
					arrLDAPProperties.Add("surname");
					arrLDAPProperties.Add("objectguid");
					// Adding objectguid a second time is avoided; it is always loaded because
					// UpdateOrInsertDbEmployee builds a Guid from it for every user.
					if (this.KeyLDAPField.ToLower() != "objectguid"){
						arrLDAPProperties.Add(this.KeyLDAPField);
					}

					//Retrieve all users that match the query parameters in LDAPSyncService.exe.config
					if (this.Verbose){
						this.LogInformation("Executing LDAP query " + this.LDAPQuery);
						StringBuilder oTop = new StringBuilder();
						bool bMore = false;
						foreach (string tProp in arrLDAPProperties){
							if (bMore){
								oTop.Append(',');
							}else{
								bMore=true;
							}
							oTop.Append(tProp);
						}
						this.LogInformation("LDAP properties to load: " + oTop.ToString());
					}

					ArrayList arrLdapUsers = new ArrayList();
					try{
						foreach (string tLDAPSource in this.LDAPSources){
							// The results of all directory sources are merged into one list, so a
							// user found in two sources is processed twice.
							arrLdapUsers.AddRange(WellaRia.LDAP.SearchLDAP(tLDAPSource, this.LDAPQuery, (string[]) arrLDAPProperties.ToArray(typeof(string))));
						}
					}catch(Exception oEx){
						throw new ApplicationException("Executed LDAP query " + this.LDAPQuery + ". " , oEx);
					}
					
					if (this.Verbose){
						this.LogInformation("LDAP query returned " +  arrLdapUsers.Count  + " records.");
					}

					int iLDAPIndex = 1;
					

					using (SqlConnection oImportConnection= WelleFen.Data.OpenConnection(tConnection)){
						WellaRia.NormalizedImportFields opersonFields = new WellaRia.NormalizedImportFields(oImportConnection);
						//This index tracks nearly every db instance that may potentially be set out of order
						//manager managerial custom field etc.  At the end of the loop, all manager relationships
						//will be set.
						ArrayList oHashedByDBEmployeeID = new ArrayList();

						// In test mode the whole import shares one transaction, which is always
						// rolled back. Managers are not assigned, so nothing lasting is written to
						// the database.
						if (this.Test){
							using (SqlTransaction transaction = oImportConnection.BeginTransaction()){
								try{
									foreach (System.DirectoryServices.SearchResult ldapUser in arrLdapUsers){

										this.LogInformation("Processing ldapUser " + iLDAPIndex++ + " of " + arrLdapUsers.Count);
	
										this.UpdateOrInsertDbEmployee(transaction, arrInactiveEmployees, oPersonIDHashedByLDAPKey,
											ldapUser, opersonFields, oHashedByDBEmployeeID);
									}
									
									try{
										// Errors from the rollback are swallowed so they cannot
										// hide the original exception or stop the run.
										transaction.Rollback();
									}catch{}
								}catch{
									try{
										transaction.Rollback();
									}catch{}
									throw;
								}
							}
						}else{
							foreach (System.DirectoryServices.SearchResult ldapUser in arrLdapUsers){
								// Outside test mode each user gets a transaction of its own, so
								// one failing user does not undo the others.
								using (SqlTransaction transaction = oImportConnection.BeginTransaction()){
									this.LogInformation("Importing ldapUser " + iLDAPIndex++ + " of " + arrLdapUsers.Count);

									this.UpdateOrInsertDbEmployee(transaction, arrInactiveEmployees, oPersonIDHashedByLDAPKey, ldapUser, opersonFields, oHashedByDBEmployeeID);
									try{
										// Errors from the commit are swallowed, and the run
										// carries on with the next user.
										transaction.Commit();
									}catch{}
								}
							}
							// Managers are assigned only after every user has been inserted or
							// updated, because a manager's PersonID may only become known when
							// that manager is inserted later in the loop.
							this.UpdateManagers(oImportConnection, oPersonIDHashedByLDAPKey, oHashedByDBEmployeeID);
						}
					}//end using
				}


				//Import data from Compass into LDAP.
				if (this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicSource).Length > 0
					|| this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.CustomSource).Length > 0){
					this.LogInformation("Copying data from iHR database to AD");
					foreach (WelleFen.IListItem oPersonItem in arrPeople){
						try{
							if (arrInactiveEmployees.Contains(oPersonItem.Key)){
								this.LogInformation("Skipping inactive db employee " + oPersonItem.Text);
								continue;
							}

							string tKey = this.FieldMappings.GetKeyForPersonTypeField(oPersonItem.Key, LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicSource, this.KeyApexField);
							if (!oValuesHashedByPersonField.Contains(tKey)){
								throw new ApplicationException("oValuesHashedByPersonField does not contain " + tKey);
							}

							object oValue = oValuesHashedByPersonField[tKey];
							if (oValue == null || oValue.Equals(DBNull.Value) || oValue.ToString() == ""){
								this.LogInformation("Skipping active db employee " + oPersonItem.Text + " because associated ldap " + tKey + " value is missing");
								continue;
							}
							string tVal = oValue.ToString();
							// For samAccountName, a value in DOMAIN\name form is cut down to the
							// part after the backslash; a value with more than one backslash is
							// left as it is.
							if (this.KeyLDAPField.ToLower().Trim() == "samaccountname"){
								string[] arrVals = tVal.Split(new char[]{'\\'});
								if (arrVals.Length == 2){
									tVal = arrVals[1];
								}
							}

							// This filter is built only for log and error messages; the lookup
							// itself is done by GetGuidForProperty.
							string tQueryExecuted = "(&(objectCategory=person)(objectClass=user)(" + this.KeyLDAPField + "=" + tVal + "))";

							string tLDAPRoot;
							Guid oLDAPUserGuid;
							try{
								oLDAPUserGuid = WellaRia.LDAP.GetGuidForProperty(this.KeyLDAPField, tVal, out tLDAPRoot);
							}catch (Exception oEx){
								throw new ApplicationException("Error occurred while querying ldap " + tQueryExecuted, oEx);
							}

							if (Guid.Empty.Equals(oLDAPUserGuid)){
								this.LogInformation("Skipping active db employee " + oPersonItem.Text + " because associated ldap guid value is empty. ldapRoot=" + tLDAPRoot + " query=" + tQueryExecuted);
								continue;
							}

							this.LogInformation("Comparing db employee " + oPersonItem.Text + " to ldap user where guid=" + oValue.ToString());

							ArrayList arrPropValues = new ArrayList();
							// The values are collected in the same order as the LDAPTarget list
							// fetched below, so each property lines up with its value by position.
							foreach (string tApexPropertyName in this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.LDAPTarget)){
							
								LDAPSyncServiceSettings.FieldTypeEnum enumApexFieldTypes;
								string tApexFieldName;
								this.FieldMappings.GetSourceApexFieldForLDAPTargetField(tApexPropertyName, out enumApexFieldTypes, out tApexFieldName);
								tKey = this.FieldMappings.GetKeyForPersonTypeField(oPersonItem.Key, enumApexFieldTypes, tApexFieldName);
								if (!oValuesHashedByPersonField.Contains(tKey)){
									throw new ApplicationException("No value in oValuesHashedByPersonField for " + tKey);
								}
								arrPropValues.Add(oValuesHashedByPersonField[tKey]);
							}

							string[] arrProperties = this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.LDAPTarget);
							object[] arrValues = arrPropValues.ToArray();
							if (this.Test){
								this.LogInformation("TEST: Would update LDAP person " + oPersonItem.Text + " (LDAP properties=" + this.EnumerateStrings(arrProperties) + ", dB values=" + EnumerateStrings(arrValues) + ")");
							}else{
								StringBuilder oUpdateResults= new StringBuilder();
								WellaRia.LDAP.UpdateADRecipient(oLDAPUserGuid, oPersonItem.Text, arrProperties, arrValues, oUpdateResults);
								if (this.Verbose){
									this.LogInformation("Writing " + arrPropValues.Count + " LDAP properites for " + oPersonItem.Text + ". " + oUpdateResults.ToString());
								}
							}
						}catch(Exception oEx){
							// A failure for one person is logged, and the loop moves on to the
							// next person.
							this.LogException(oEx);
						}
					}//end for
				}
			}//end for each connection
		}
		#endregion

		#region Save
		public void SaveResult() {
		}
		#endregion

		#endregion


		#region Private methods

		#region UpdateManagers
		/// <summary>
		/// The third argument is the list that UpdateOrInsertDbEmployee filled with
		/// ImportDbManagerFromLDAPResult items.
		/// </summary>
		private void UpdateManagers(SqlConnection openConnection, PersonIDHashedByLDAPKey personIDHashedByLDAPKey, ArrayList managerResults) {
			if (managerResults.Count > 0){
				if (this.Verbose){
					this.LogInformation("Second pass. Updating " + managerResults.Count + " manager assignments.");
				}
				//The object returned from UpdateEmployee implements ImportDBManagerFromLDAPResult and provides
				//guaranteed unique keys for each employee and each employee's manager so that we can do the
				//third pass independent of existing internal keys such as EmployeeID or PersonID
				foreach (WellaRia.ImportDbManagerFromLDAPResult oManagerResult in managerResults){
					WelleFen.NullableInt oManagerID = WelleFen.NullableInt.Null;
					try{
						oManagerID = WelleFen.NullableInt.Null;

						//ldaps that dont specify managers
						if (oManagerResult.ManagerKey == null || oManagerResult.ManagerKey == ""){
							WellaRia.Employees.UpdateManager(openConnection, oManagerResult.EmployeeID, WelleFen.NullableInt.Null);
						}else if (personIDHashedByLDAPKey.Contains(oManagerResult.ManagerKey)){
							//Guard against manager ids that have leading zeroes
							string tManagerKey = oManagerResult.ManagerKey;
							oManagerID = WelleFen.NullableInt.Null;

							//Matcher for one or more zeroes at the start of the string
							Regex oRegExp0 = new System.Text.RegularExpressions.Regex(@"^[0]");  //int has problems easing leading 00s on strings

							// This inner branch is reached only when the key is null or empty, but
							// that case was already handled above, so it never changes oManagerID.
							if (tManagerKey == null || tManagerKey == ""){
								if (oRegExp0.IsMatch(tManagerKey)){
									oManagerID.ID = Int32.Parse(oManagerResult.ManagerKey);
								}
							}

							//Now update the database with the database Manager's Person ID
							oManagerID.ID = personIDHashedByLDAPKey.PersonID(oManagerResult.ManagerKey);

							WellaRia.Employees.UpdateManager(openConnection, oManagerResult.EmployeeID, oManagerID);
						}else{
							this.LogInformation("Tried to assign manager " + oManagerResult.ManagerKey + " to employee (db EmployeeID=" + oManagerResult.EmployeeID + ") but could not find matching employeeid for manager.");
						}
					}catch(Exception oEx){
						this.LogException(new ApplicationException("Could not assign manager " + oManagerResult.ManagerKey + " to employee (db EmployeeID=" + oManagerResult.EmployeeID + " db ManagerId=" + oManagerID.ToString("NULL") + "). " + WellaRia.TALLETRAUtilities.GetErrorMessage(oEx), oEx));
					}
				}
			}
		}
		#endregion

		#region UpdateOrInsertDbEmployee
		//This method updates records in our DB with records from the directory, with three exceptions:
		//first name, last name and primary email are NOT updated because they are used as identifying
		//fields to find a match, and if we changed them there'd be no matching record in the DB.
		private void UpdateOrInsertDbEmployee(SqlTransaction transaction, ArrayList inactivePersonIDs, PersonIDHashedByLDAPKey personIDHashedByLDAPKey, System.DirectoryServices.SearchResult ldapUser, WellaRia.NormalizedImportFields normalizedFields, ArrayList managerResults){

			string tDN = "";
			try{
				ResultPropertyCollection oProperties = ldapUser.Properties;


				// what is the user trying top map
				// everything else depense on the mapping and what is set on the ldap

				//For the user to be inserted or updated, we need to check ObjectGuid
				Guid oLDAPUserGuid = WellaRia.LDAP.ToGuid(oProperties["objectguid"][0]);
				// Used to insert the Key Value or Key guid
				Object oLDAPKeyValue;
				if (this.KeyLDAPField.ToLower() == "objectguid"){
					oLDAPKeyValue = oLDAPUserGuid;	
					this.LogInformation("LDAP user key is objectguid, value = " + oLDAPUserGuid.ToString());
				
				}else{
					// look for the passed property on the Key  LDAP field
					ResultPropertyValueCollection oValues =
						WellaRia.LDAP.GetProperty(oProperties, this.KeyLDAPField, !IgnoreLDAPSchemaErrors);
					// hopefully found
					if (oValues == null){
						this.LogInformation("LDAP user key is " + this.KeyLDAPField + " and property was not found. objectguid = " + oLDAPUserGuid.ToString());
						// Users without the key property are skipped without any insert or update.
						return;
					}
					oLDAPKeyValue = oValues[0];
					this.LogInformation("LDAP user key is " + this.KeyLDAPField + ", value= "+ oLDAPKeyValue.ToString() );

				}
				
				//This is just informational tracing information
				tDN = ldapUser.Path;
				if (tDN == null){
					tDN="";
				}
				ResultPropertyValueCollection oPropertyValue = oProperties["givenname"];
				if (oPropertyValue != null){
					if (oPropertyValue.Count > 0) {
						tDN = tDN + " " + oPropertyValue[0].ToString();
					
					}
				}

				oPropertyValue = oProperties["surname"];
				if (oPropertyValue != null){
					if (oPropertyValue.Count > 0){
						tDN = tDN + " " + oPropertyValue[0].ToString();
					}
				}

				if (oLDAPKeyValue !=  null)	{
					tDN = tDN + " " + oLDAPKeyValue.ToString();
				
				}
				// When the key is not found the user is treated as new. A string key is also tried
				// with its leading zeroes stripped (see PersonIDHashedByLDAPKey).
				if (!personIDHashedByLDAPKey.Contains(oLDAPKeyValue)){
					if (tDN == ""){					
						tDN = "Guid=" + oLDAPUserGuid.ToString();
					}
					if (this.EnableApexDbInserts){

						this.LogInformation("Inserting " + tDN);
						StringBuilder oIgnoredProperties = new StringBuilder();
						string[] arrLDAPFields = this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.LDAPSource);
						string[] arrApexFields = this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicTarget);
						//This method updates takes the first and last name and inserts them into the record as well 
						
						int iID = WellaRia.Employees.Insert(transaction,
							"",
							"Unspecified", "",
							"Unspecified", "", "");
						
						
						// added to the hash of the person
						personIDHashedByLDAPKey.Add(iID, oLDAPKeyValue);
					
						WellaRia.LDAP.UpdateDbPerson(transaction, normalizedFields,
							oLDAPUserGuid, iID, tDN,
							arrLDAPFields, arrApexFields, oIgnoredProperties, managerResults);


						//Small hook to allow the dervived class to manipulate iHC immediately after inserting
						//the employee. For example you could immediately set a custom field here.
						if (this.ExecuteSQLafterInsert != ""){
							try{

								SqlCommand oCmd = new SqlCommand(
									this.ExecuteSQLafterInsert, transaction.Connection,
									transaction);
								// The configured SQL runs inside the same transaction and receives
								// the new PersonID as @person_id.
								oCmd.Parameters.Add("@person_id", System.Data.SqlDbType.Int).Value=iID;
								oCmd.ExecuteNonQuery();
							}catch(Exception oEx){
								throw new ApplicationException(oEx.ToString() + ". SQL=" + this.ExecuteSQLafterInsert, oEx);
							}
						}

						if (this.Verbose){
							this.LogInformation("Inserted " + tDN + ". " + oIgnoredProperties.ToString());
						}
					}else{
						if (this.Verbose){
							this.LogInformation("Could not find dB record matching LDAP record " + tDN + ". Would insert new dB record but inserts are disabled in configuration file (enableApexDbInserts=false).");
						}
					}
				}else{
					int iID = personIDHashedByLDAPKey.PersonID(oLDAPKeyValue);
					//Dont update inactive employees
					if (inactivePersonIDs.BinarySearch(iID) < 0){
						if (tDN == ""){
							tDN = iID.ToString();
						}else if (tDN.Length > 0){
							// Substring(1) drops the leading space that was added when tDN started
							// empty and names were appended to it.
							tDN=tDN.Substring(1) + " (" + iID + ")";
						}
						StringBuilder oIgnoredProperties = new StringBuilder();
						this.LogInformation("Updating " + tDN);
	
						int[] arrFieldTypeEnumIndeces;
						// Only the LDAP fields marked as updatable are passed for updates, and the
						// intrinsic targets are picked at the same indexes, so the two lists stay
						// paired.
						string[] arrLDAPFields = this.FieldMappings.ListUpdatableFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.LDAPSource, out arrFieldTypeEnumIndeces);
						string[] arrApexFields = this.FieldMappings.ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum.IntrinsicTarget, arrFieldTypeEnumIndeces);
	
						WellaRia.LDAP.UpdateDbPerson(transaction, normalizedFields,
							oLDAPUserGuid, iID, tDN, arrLDAPFields,
							arrApexFields, oIgnoredProperties, managerResults);
					}
				}
			}catch(Exception oEx){
				if (!this.Test){
					try{
						transaction.Rollback();
					}catch{}
				}
				this.LogException(oEx);
			}
		}
		#endregion
		#endregion
	}
}
