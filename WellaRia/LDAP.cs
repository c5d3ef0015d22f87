/*
 * Finds directory users and searches containers through System.DirectoryServices, and syncs a
 * person's database row with that user's directory entry in one direction or the other.
 * UpdateDbPerson binds the entry by objectGUID and reads each listed property. It sends known
 * field names through NormalizedImportFields lookups before writing them with People.UpdateValue
 * inside the caller's transaction, and it hands manager fields back to the caller.
 * UpdateADRecipient goes the other way: it sets or clears each property through SetProperty, then
 * commits once. Per-field failures are collected and rethrown wrapped in an ApplicationException
 * that carries the GUID, the caller's id and the attempted changes.
 */
using System;
using System.DirectoryServices;
using System.Text;
using WelleFen;
using System.Collections;
using System.Data.SqlClient;


namespace WellaRia
{

	public class LDAP {
		/// <summary>
		/// Bit flags for the database fields that get special handling. IgnoreNulls is the union of
		/// the six normalized kinds and leaves out Account, so a null value is written only for
		/// Account and unlisted fields.
		/// </summary>
		[Flags]
		private enum MyDbFieldsEnum {
			Department=1,
			Division=2,
			Location=4,
			MaritalStatus=8,
			Race=16,
			SenorityBegins=32,
			Account=64,
			IgnoreNulls=Department|Division|Location|MaritalStatus|Race|SenorityBegins
		};
		/// <summary>
		/// Convenience overload that drops the search root.
		/// </summary>
		public static Guid GetGuidForProperty(string property, string val) {
			String root;
			return GetGuidForProperty(property, val, out root);
		}

		/// <param name="root">This is the LDAP root</param>
		public static Guid GetGuidForProperty(string property, string val, out string root) {
			// An entry with no path is the default naming context of the directory server the
			// settings name, so the search starts at the top of the current domain.
			DirectoryEntry entry = new DirectoryEntry();
			root = entry.Path;
			// Only val is escaped, so characters such as * or ( in it match literally instead of
			// acting as filter syntax; property goes into the filter as given.
			DirectorySearcher directorySearcher = new System.DirectoryServices.DirectorySearcher(entry, "(&(objectCategory=person)(objectClass=user)(" + property + "=" + EscapeFilterValue(val) + "))");
			directorySearcher.SearchScope = SearchScope.Subtree;

			// FindOne returns the first match of a subtree search, so a value shared by several
			// users yields just one of them.
			SearchResult srLDAP = directorySearcher.FindOne();
	

			if (srLDAP == null) {
				// No match gives Guid.Empty, which UpdateDbPerson and UpdateADRecipient reject
				// with "LDAP Guid is empty.".
				return new Guid();
			}

			return ToGuid(srLDAP.Properties["objectguid"][0]);

		}

		/// <summary>
		/// objectGUID comes back as a 16-byte array from a directory that keeps it binary, or as its
		/// text where the directory keeps it as text.
		/// </summary>
		public static Guid ToGuid(object objectGuid) {
			// The byte[] constructor requires exactly 16 bytes. Any other type fails the string
			// cast with an InvalidCastException.
			return objectGuid is byte[] ? new Guid((byte[]) objectGuid) : new Guid((string) objectGuid);
		}

		/// <summary>
		/// The entry whose objectGUID is ldapGuid, found under the default naming context; a directory
		/// that binds no &lt;GUID=...&gt; path finds it this way too.
		/// </summary>
		private static DirectoryEntry BindGuid(Guid ldapGuid) {
			SearchResult found = new DirectorySearcher(new DirectoryEntry(), "(objectGUID=" + ldapGuid.ToString() + ")").FindOne();
			// Null when nothing matches; UpdateDbPerson and UpdateADRecipient turn that into "LDAP
			// entry not found.".
			return found == null ? null : found.GetDirectoryEntry();

		}

		/// <summary>
		/// Replaces each filter-special character with a backslash and its two hex digits; for
		/// example "a*(b)" becomes "a\2a\28b\29". Null is returned unchanged, and other characters
		/// are copied as they are.
		/// </summary>
		private static string EscapeFilterValue(string value) {
			if (value == null) {
				return value;
			}
			StringBuilder escaped = new StringBuilder();
			foreach (char ch in value) {
				switch (ch) {
					case '\\':
						escaped.Append(@"\5c");
						break;
					case '*':
						escaped.Append(@"\2a");
						break;
					case '(':
						escaped.Append(@"\28");
						break;
					case ')':
						escaped.Append(@"\29");
						break;
					case '\0':
						escaped.Append(@"\00");
						break;
					default:
						escaped.Append(ch);
						break;
				}
			}
			return escaped.ToString();
		}

		public static SearchResultCollection SearchLDAP(string container, string query, string[] propertiesToLoad) {
			DirectoryEntry rootEntry;

			// A null or empty container becomes "", so the searcher roots at the default naming
			// context.
			if (container == null || container == "") {
				// An entry with no path is the default naming context of the directory server the
				// settings name.
				container = "";
			}

			try {
				rootEntry = new DirectoryEntry(container);
			
				DirectorySearcher directorySearcher = new System.DirectoryServices.DirectorySearcher(rootEntry, query, propertiesToLoad);
				directorySearcher.SearchScope = SearchScope.Subtree;

				// The search and the entry construction share one try, so any failure is rethrown
				// with the container path in its message.
				return directorySearcher.FindAll();
			} catch (Exception ex) {
				if (container == null) {
					container = "NULL";
				}
				throw new ApplicationException("LDAP search failed on container " + container + ".", ex);
			}
		}
		/// <summary>
		/// This function updates the database information from 
		/// the LDAP to make sure they are in sync.
		/// </summary>
		/// <param name="ldapGuid">The net ldap encrypted guid</param>
		/// <param name="personID"> The apex database's person.personid</param>
		/// <param name="id">This is just a string for debugging use only.</param>
		public static void UpdateDbPerson(SqlTransaction transaction, NormalizedImportFields normalizedFields, Guid ldapGuid, int personID, string id, string[] ldapProperties, string[] dbFields, 
			StringBuilder log, ArrayList managerResults) {
			// Records each attempted assignment as "column=value (ldapProperty)" using the raw
			// directory value; it is read only to build the error message in the outer catch.
			StringBuilder statement = new StringBuilder();
			Debug.AssertIfNull(ldapGuid, "LDAPGuid");
			Debug.AssertIfNull(ldapProperties, "ldapProperties");
			Debug.AssertIfNull(dbFields, "dbFields");		
			Debug.AssertIfNull(id, "id");
			Debug.AssertIfNull(normalizedFields, "normalizedFields");

			// ldapProperties[i] is paired with dbFields[i], so the two arrays must line up index
			// by index.
			if (dbFields.Length != ldapProperties.Length) {
				throw new ApplicationException("ldapProperties length must match dbFields length.");
			}

			if ((new Guid()).Equals(ldapGuid)) {
				throw new ApplicationException("LDAP Guid is empty.");
			}


			try {
				DirectoryEntry ldapEntry = BindGuid(ldapGuid);

				

				if (ldapEntry == null) {
					throw new ApplicationException("LDAP entry not found.");
				}

				ArrayList errors = new ArrayList();
				
				int i=0;
				foreach (string dbField in dbFields) {
					string ldapProperty = ldapProperties[i++];
					// Passing false makes a property that is missing or has no values return null,
					// so that field is skipped entirely.
					PropertyValueCollection ldapValue = GetProperty(ldapEntry.Properties, ldapProperty, false);
					if (ldapValue != null) {
						// Field names are matched case-insensitively against both the column name
						// and the display name for each special kind.
						string dbFieldL = dbField.ToLower();
						MyDbFieldsEnum normalizeType = (MyDbFieldsEnum) 0;
						if (dbFieldL=="seniority begins" ||
							dbFieldL=="seniority begins day past 1900") {
							normalizeType = MyDbFieldsEnum.SenorityBegins;
						} else if (dbFieldL=="departmentid" ||
							dbFieldL=="department") {
							normalizeType = MyDbFieldsEnum.Department;
						} else if (dbFieldL=="divisionid" ||
							dbFieldL=="division") {
							normalizeType = MyDbFieldsEnum.Division;
						} else if (dbFieldL=="maritualstatusid" ||
							dbFieldL=="marital status") {
							normalizeType = MyDbFieldsEnum.MaritalStatus;
						} else if (dbFieldL=="raceid" ||
							dbFieldL=="race") {
							normalizeType = MyDbFieldsEnum.Race;
						} else if (dbFieldL=="locationid" ||
							dbFieldL=="location") {
							normalizeType = MyDbFieldsEnum.Location;
						} else if (dbFieldL=="account") {
							normalizeType = MyDbFieldsEnum.Account;
						} else if (dbFieldL=="manager" || 
							dbFieldL=="managerid") {
							// Manager fields are not written here. The raw key (or "" when null)
							// is queued in managerResults with this personID for the caller to
							// resolve, and the loop moves on.
							ImportDbManagerFromLDAPResult result = new ImportDbManagerFromLDAPResult();
							result.EmployeeID = personID;
							if (ldapValue.Value == null) {
								result.ManagerKey = "";
							} else {
								result.ManagerKey = ldapValue.Value.ToString();
							}
							managerResults.Add(result);
							continue;
						}
					
					
						// Example: Department is 1, 1 & IgnoreNulls is 1, so a null or DBNull
						// value is skipped. Account is 64, 64 & IgnoreNulls is 0, so the field is
						// written whatever its value.
						if (((int) (normalizeType & MyDbFieldsEnum.IgnoreNulls)) <= 0 || (ldapValue.Value != null && !System.DBNull.Value.Equals(ldapValue.Value))) {				
							string column;
							// Each normalized kind always goes to its fixed ID column, whatever
							// spelling of dbField selected it; other fields use dbField itself as
							// the column name.
							if (normalizeType == MyDbFieldsEnum.SenorityBegins) {
								column = "Seniority Begins Day past 1900";
							} else if (normalizeType == MyDbFieldsEnum.Department) {
								column = "DepartmentID";
							} else if (normalizeType == MyDbFieldsEnum.Division) {
								column = "DivisionID";
							} else if (normalizeType == MyDbFieldsEnum.MaritalStatus) {
								column = "MaritalStatusID";
							} else if (normalizeType == MyDbFieldsEnum.Race) {
								column = "RaceID";
							} else if (normalizeType == MyDbFieldsEnum.Location) {
								column = "LocationID";
							} else if (normalizeType == MyDbFieldsEnum.Account) {
								column = "SID";
							} else {
								column = dbField;
							}

							string val;
							if (ldapValue.Value == null) {
								val = "NULL";
							} else {
								val = ldapValue.Value.ToString();
							}

							if (statement.Length > 0) {
								statement.Append(",");
							}
							statement.Append(column);
							statement.Append("=");
							statement.Append(val);
							statement.Append(" (");
							statement.Append(ldapProperty);
							statement.Append(")");
							if (ldapValue.Value == null) {
								// A null value is written as a database null through
								// People.UpdateValue, outside the per-field try, so a failure here
								// reaches the outer catch directly.
								People.UpdateValue(transaction, column, null, personID);
							} else {
								string newValue = val;
					
								// Each field's mapping and write has its own try, so one bad value
								// does not stop the remaining fields; failures are gathered in
								// errors.
								try {
									if (normalizeType == MyDbFieldsEnum.SenorityBegins) {
										// The directory text is parsed as a date and stored as the
										// day count from
										// NullableDate.ConvertDateTimeToDaysPast1900.
										DateTime date = NullableDate.Parse(ldapValue.Value.ToString());
										val = NullableDate.ConvertDateTimeToDaysPast1900(date).ToString();
										newValue+= " mapped to " + val;
									} else if (normalizeType == MyDbFieldsEnum.Department) {
										val = normalizedFields.SelectOrInsertDepartment(transaction, val).ToString();
										newValue+= " mapped to " + val;
									} else if (normalizeType == MyDbFieldsEnum.Division) {
										val = normalizedFields.SelectOrInsertDivision(transaction, val).ToString();
										newValue+= " mapped to " + val;
									} else if (normalizeType == MyDbFieldsEnum.MaritalStatus) {
										val = normalizedFields.SelectOrInsertMaritalStatus(transaction, val).ToString();
										newValue+= " mapped to " + val;
									} else if (normalizeType == MyDbFieldsEnum.Race) {
										// Unlike the other lookups, SelectRace is not passed the
										// transaction.
										val = normalizedFields.SelectRace(val).ToString();
										newValue+= " mapped to " + val;
									} else if (normalizeType == MyDbFieldsEnum.Location) {
										val = normalizedFields.SelectOrInsertLocation(transaction, val).ToString();
										newValue+= " mapped to " + val;
									} else if (normalizeType == MyDbFieldsEnum.Account) {
										EmployeeAccount empAccount = new EmployeeAccount();
										empAccount.Account = val;
										empAccount.Update(transaction, personID);
										// Returns from the whole method, so fields listed after
										// the account are not processed and errors gathered so far
										// are not thrown.
										return; // Account is handled specially, so break out of loop (don't go any further)
									}
								
                                    People.UpdateValue(transaction, column, val, personID);
								} catch (Exception exByNormalize) {
									// newValue differs from val only after a mapping succeeded.
									// For example, "Sales" mapped to 12 gives newValue "Sales
									// mapped to 12" against val "12", so a later UpdateValue
									// failure is wrapped with that mapping as its message. A
									// failure inside the mapping leaves them equal, and the
									// exception is kept as is.
									if (newValue != val) {
										errors.Add(new ApplicationException(newValue, exByNormalize));
									} else {
										errors.Add(exByNormalize);
									}
								}
							}
						}
					}
				}
				if (errors.Count > 0) {
					if (errors.Count == 1) {
						// A single error is rethrown as it is. Several are merged into one
						// message, each message appended directly after the previous one.
						throw (Exception) errors[0];
					}
					string errorMessage="Multiple fields threw exceptions. ";
					foreach (Exception ex in errors) {
						errorMessage+=ex.Message;
					}
					throw new ApplicationException(errorMessage);
				}

			} catch (Exception ex) {
				string changes = "";
				string ldapPropertyNames = "", cfgPropertyNames = "";
				// When nothing was attempted, the message lists the configured property and field
				// names instead, with a null entry shown as NULL.
				if (statement.Length == 0) {
					foreach (string ldapProperty in ldapProperties) {
						ldapPropertyNames+=","+((ldapProperty==null)?"NULL":ldapProperty);
					}
					foreach (string dbField in dbFields) {
						cfgPropertyNames+=","+((dbField==null)?"NULL":dbField);
					}
					if (ldapPropertyNames.Length > 0) {
						ldapPropertyNames = ldapPropertyNames.Substring(1);
					}
					if (cfgPropertyNames.Length > 0) {
						cfgPropertyNames = cfgPropertyNames.Substring(1);
					}
					changes = "LDAP Properties=" + ldapPropertyNames + ". DbType Fields=" + cfgPropertyNames;
				} else {
					changes = "Update statement: " + statement.ToString();
				}
				// Every failure in the try, including a missing entry and the collected field
				// errors, ends up as the inner exception of this one.
				throw new ApplicationException("An error occurred while updating an Apex dB record from LDAP. (LDAPGuid=" + ldapGuid.ToString() + " " + id + "). " + changes + ".", ex);
			}
		}
		public static void UpdateADRecipient(Guid ldapGuid, string id, string[] ldapProperties, object[] values, StringBuilder log) {
			Debug.AssertIfNull(ldapGuid, "LDAPGuid");
			Debug.AssertIfNull(ldapProperties, "ldapProperties");
			Debug.AssertIfNull(values, "values");	

			// values[i] is written to ldapProperties[i], so the arrays must have equal length.
			if (values.Length != ldapProperties.Length) {
				throw new ApplicationException("ldapProperties length must match values length.");
			}

			if ((new Guid()).Equals(ldapGuid)) {
				throw new ApplicationException("LDAP Guid is empty.");
			}


			try {
				DirectoryEntry ldapEntry = BindGuid(ldapGuid);

				if (ldapEntry == null) {
					throw new ApplicationException("LDAP entry not found.");
				}
				int i=0;
				// All properties are staged on the entry first, and nothing is saved to the
				// directory until CommitChanges below.
				foreach (string ldapProperty in ldapProperties) {
					SetProperty(ldapEntry.Properties, ldapProperty, values[i], log);
					i++;
				}
				try {
					ldapEntry.CommitChanges();
				} catch (Exception ex) {
					string properties = "";
					foreach (string ldapProperty in ldapProperties) {
						properties+=","+((ldapProperty==null)?"NULL":ldapProperty);
					}
					if (properties.Length > 0) {
						properties = properties.Substring(1);
					}
					// A commit failure names every property in the batch, because the error does
					// not show which one the directory refused.
					throw new ApplicationException("Error while committing LDAP changes. Properties=" + properties, ex);
				}

			} catch (Exception ex) {
				throw new ApplicationException("An error occurred while updating LDAP. (LDAPGuid=" + ldapGuid.ToString() + " " + id + ").", ex);
			}
		}
		/// <summary>
		/// value is the printable form of val used in error text, with "NULL" for null.
		/// </summary>
		private static void SetProperty(PropertyCollection properties, string property, object val, StringBuilder log) {
			PropertyValueCollection pvc = properties[property];
			String value = "unknown";
			if (val == null) {
				value = "NULL";
			} else {
				value = val.ToString();
			}			

			// if val is empty or null then remove
			if (val == null || val.ToString().Length == 0) {				
				// Only the first value is removed, and only when the property has at least one, so
				// clearing an unset property does nothing.
				if (pvc.Count > 0) { // only delete if it's been set
					try {
						pvc.RemoveAt(0);
					} catch (Exception ex) {
						throw new ApplicationException("Could not remove LDAP Property=" + property + ".", ex);
					} 
				}
			} else {
				// otherwise set property
				if(log!=null) {
					// Only assigned properties are logged, as "name=value " entries; removals are
					// not.
					log.Append(property+"="+val.ToString()+" ");
				}
				try {
					pvc.Value = val;
				} catch (Exception ex) {
					throw new ApplicationException("Could not set LDAP Property=" + property + " to Value=" + value + " (" + val.GetType().ToString() + ").", ex);
				}
			
			}
		}


		/// <summary>
		/// Gets the property value collection, 
		/// throws an exception if not found 
		/// and it's not a nullable property.
		/// </summary>
		/// <returns>null if not found. Otherwise, property value.</returns>
		public static ResultPropertyValueCollection GetProperty(ResultPropertyCollection properties, string property, bool throwErrorIfPropertyNotFound) {
			// A property counts as found only when it is present, non-null and has at least one
			// value; otherwise the caller gets null or the exception below.
			if (properties.Contains(property) && properties[property] != null && properties[property].Count > 0) {
				return properties[property];
			} else {
				if (!throwErrorIfPropertyNotFound) {
					return null;
				}
				StringBuilder details = new StringBuilder();
				// Lists every loaded property with its first value, so the message shows what the
				// result did contain.
				foreach (string name in properties.PropertyNames) {
					if (details.Length > 0) {
						details.Append(", ");
					}
					details.Append(name);
					details.Append("=\"");
					details.Append(properties[name][0].ToString());
					details.Append("\"");
				}
				throw new ApplicationException("LDAP property " + property + " not found in properties {" + details.ToString() + "}.");
			}
		}
		/// <summary>
		/// Gets the property value collection, 
		/// throws an exception if not found 
		/// and it's not a nullable property.
		/// </summary>
		/// <returns>null if not found. Otherwise, property value.</returns>
		public static PropertyValueCollection GetProperty(PropertyCollection properties, string property, bool throwErrorIfPropertyNotFound) {			
			// Same rules as the ResultPropertyCollection overload, applied to a bound entry's
			// properties.
			if (properties.Contains(property) && properties[property] != null && properties[property].Count > 0) {
				return properties[property];
			} else {
				if (!throwErrorIfPropertyNotFound) {
					return null;
				}
				StringBuilder details = new StringBuilder();
				foreach (string name in properties.PropertyNames) {
					if (details.Length > 0) {
						details.Append(", ");
					}
					details.Append(name);
					details.Append("=\"");
					details.Append(properties[name][0].ToString());
					details.Append("\"");
				}
				throw new ApplicationException("LDAP property " + property + " not found in properties {" + details.ToString() + "}.");
			}
		}
	}
}
