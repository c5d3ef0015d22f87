/*
 * Loads an LDAP sync service's settings from an XML config document into public fields and a
 * nested field-mapping table. Parse reads the config/syncLDAP node, takes scalar options from its
 * attributes, feeds four groups of fieldMap elements into CFieldMappings through two helpers,
 * gathers optional LDAP source paths and reads run times through the base class. CFieldMappings
 * keeps one ordered list of lowercased field names per FieldTypeEnum value. It also keeps a hash
 * linking database source fields and LDAP target fields both ways, and an Attributes table that
 * marks LDAP source fields whose update is turned off. The base constructor calls Reset, which
 * creates the mapping table the helpers fill, so Parse relies on construction having run Reset.
 */
using System;

using System.Xml;
using System.Text;
using System.Collections;
using WelleFen;

namespace QuaroTo
{
	[Serializable()]
	public class LDAPSyncServiceSettings : ServiceBase
	{
		/// <summary>
		/// Recreated by Reset. Filled only by the two ParseFields helpers during Parse.
		/// </summary>
		protected CFieldMappings FieldMappings;
		public bool SkipInactiveEmployees;
		public string KeyApexField = "Account";
		public string KeyLDAPField = "samAccountName";
		public bool EnableApexDbInserts = false;	// Should we insert rows or just update existing rows
		public bool IgnoreLDAPSchemaErrors = false;
		public string LDAPQuery = "(objectCategory=User)";
		public string ExecuteSQLafterInsert = "";
		/// <summary>
		/// Holds a single empty path until an LDAPSources section replaces the whole array.
		/// </summary>
		public string[] LDAPSources = new string[]{""};
		/// <summary>
		/// The int value of each member (0 to 5) is the prefix of every mapping key, and it is also
		/// the key of that member's list in CFieldMappings. For example, IntrinsicSource is 1 and
		/// LDAPSource is 5.
		/// </summary>
		protected enum FieldTypeEnum {CustomSource,IntrinsicSource,LDAPTarget,CustomTarget,IntrinsicTarget,LDAPSource};

		/// <summary>
		/// Derived field initializers run before the base constructor, and the base constructor
		/// calls Reset, so Reset's values win over the initializers for RunTimes and
		/// SkipInactiveEmployees.
		/// </summary>
		public LDAPSyncServiceSettings() : base("unspecified")
		{
		}

		public LDAPSyncServiceSettings(string serviceName) : base(serviceName)
		{
		}

		/// <summary>
		/// The base Reset sets three default run times, and this override then replaces them with
		/// an empty array. A service therefore has no schedule until the config supplies a runTimes
		/// node.
		/// </summary>
		public override void Reset()
		{
			this.FieldMappings = new CFieldMappings();
			base.Reset();
			this.RunTimes			= new int[0] {};
			this.SkipInactiveEmployees = true;
		}

		/// <summary>
		/// Returns true only when parseErrors is empty at the end, so errors already in the builder
		/// when it was passed in also make the result false.
		/// </summary>
		public override bool Parse(XmlDocument document,StringBuilder parseErrors,StringBuilder parseWarnings)
		{
			XmlNode xmlConfig;
			if(StringUtilities.GetNode(document,"config",true,parseErrors,out xmlConfig))
			{
				this.ConnectionStrings = this.ParseConnectionStrings(xmlConfig,parseErrors);
				// task settings
				XmlNode oSyncLDAP;
				// When the syncLDAP node is absent, every option keeps its reset or initializer
				// value, and no mapping-count error is added.
				if(StringUtilities.GetNode(xmlConfig,"syncLDAP",false,parseErrors,out oSyncLDAP))
				{
					// Each default passed here matches the field initializer, so an attribute that
					// is left out gives the same value as no config at all.
					StringUtilities.GetAttributeValue(oSyncLDAP,"verbose",false, false ,parseErrors, out this.Verbose);
					StringUtilities.GetAttributeValue(oSyncLDAP,"enable",false, true ,parseErrors, out this.Enable);
					StringUtilities.GetAttributeValue(oSyncLDAP,"skipInactiveEmployees",false, true ,parseErrors, out this.SkipInactiveEmployees);
					StringUtilities.GetAttributeValue(oSyncLDAP,"keyApexField",false, "Account" ,parseErrors, out this.KeyApexField);
					StringUtilities.GetAttributeValue(oSyncLDAP,"keyLDAPField",false, "samAccountName" ,parseErrors, out this.KeyLDAPField);
					StringUtilities.GetAttributeValue(oSyncLDAP,"LDAPQuery",false, "(objectCategory=User)" ,parseErrors, out this.LDAPQuery);
					StringUtilities.GetAttributeValue(oSyncLDAP,"enableApexDbInserts",false, false ,parseErrors, out this.EnableApexDbInserts);
					StringUtilities.GetAttributeValue(oSyncLDAP,"ignoreLDAPSchemaErrors",false, false ,parseErrors, out this.IgnoreLDAPSchemaErrors);
					StringUtilities.GetAttributeValue(oSyncLDAP,"executeSQLafterInsert",false, "" ,parseErrors, out this.ExecuteSQLafterInsert); // eg exec enrollPerson '{ADUser}','Employee'
					// Field mappings
					int mapCount = 0;
					XmlNode oFields;
					if(StringUtilities.GetNode(oSyncLDAP,"intrinsicApexFieldToLDAPMaps",false,parseErrors,out oFields))
					{
						mapCount += this.ParseFieldsForLDAPTarget(oFields,false,parseErrors);
					}
					if(StringUtilities.GetNode(oSyncLDAP,"customApexFieldToLDAPMaps",false,parseErrors,out oFields))
					{
						mapCount += this.ParseFieldsForLDAPTarget(oFields,true,parseErrors);
					}
					if(StringUtilities.GetNode(oSyncLDAP,"LDAPtoIntrinsicApexFieldMaps",false,parseErrors,out oFields))
					{
						mapCount += this.ParseFieldsForApexTarget(oFields,false,parseErrors);
					}
					if(StringUtilities.GetNode(oSyncLDAP,"LDAPtoCustomApexFieldMaps",false,parseErrors,out oFields))
					{
						mapCount += this.ParseFieldsForApexTarget(oFields,true,parseErrors);
					}
					// alternative LDAP paths
					if(StringUtilities.GetNode(oSyncLDAP,"LDAPSources",false,parseErrors,out oFields))
					{
						// Each source element contributes its path attribute. An empty section
						// yields a zero-length array, which replaces the default single empty
						// path.
						XmlNodeList xmlLDAPSources = oFields.SelectNodes("source");
						if(xmlLDAPSources!=null)
						{
							ArrayList d = new ArrayList();
							string s;
							foreach(XmlNode src in xmlLDAPSources)
							{
							StringUtilities.GetAttributeValue(src,"path",false, "" ,parseErrors,out s);
								if(s!=null)
								d.Add(s);
							}
							this.LDAPSources = (string[])d.ToArray(typeof(string));

						}
					}

					// Checked after all four sections, so an error is reported only when every
					// section is missing or has no fieldMap children.
					if(mapCount==0)
					{
						parseErrors.Append("In the intrinsicApexFieldMaps, customApexFieldMaps, LDAPtoIntrinsicApexFieldMaps, and LDAPtoCustomApexFieldMaps sections, no field mappings are specified.");
					}
					// Service run times
					XmlNode oSyncLDAPRunTimes;
					// Run times are parsed by the base class, which also sets RunWhenServiceStarts
					// and sorts the times ascending.
					if(StringUtilities.GetNode(oSyncLDAP,"runTimes",true,parseErrors,out oSyncLDAPRunTimes))
					{
						this.RunTimes = this.ParseRunTimes(oSyncLDAPRunTimes,parseErrors,parseWarnings);
					}
				}
			}
			if(this.Verbose)
			{
				// The counts come from the LDAPTarget list (database to LDAP) and the LDAPSource
				// list (LDAP to database), which grow by one per registered mapping.
				string sMessage = "SkipInactiveEmployees="+this.SkipInactiveEmployees+"&keyApexField="+this.KeyApexField+"&LDAPQuery="+this.LDAPQuery
									+"&DbToLDAPFieldMappingsCount="+this.FieldMappings.ListFieldsForType(FieldTypeEnum.LDAPTarget).Length
									+"&LDAPtoDbFieldMappingsCount="+this.FieldMappings.ListFieldsForType(FieldTypeEnum.LDAPSource).Length
									+"&LDAPQuery="+this.LDAPQuery
									+"&LDAPSources="+this.LDAPSources.Length
									+"&enableApexDbInserts="+this.EnableApexDbInserts
									+"&"+this.GetSettingsText();
				this.LogInformation(sMessage);
			}
			return parseErrors.Length==0;
		}

		/// <summary>
		/// Registers database-to-LDAP maps. Because &amp;= evaluates both calls, both missing
		/// attributes are reported for one element. The custom flag picks CustomSource or
		/// IntrinsicSource as the source type. The return value is the number of fieldMap elements,
		/// not the number registered.
		/// </summary>
		private int ParseFieldsForLDAPTarget(XmlNode fieldsNode,bool custom,StringBuilder parseErrors)
		{
			XmlNodeList xml = fieldsNode.SelectNodes("fieldMap");
			if(fieldsNode==null) { return 0;}
			foreach(XmlNode oMap in xml)
			{
				string apexField,ldapField;
				bool ok=StringUtilities.GetAttributeValue(oMap,"targetLDAPField",true,"",parseErrors,out ldapField);
				ok &= StringUtilities.GetAttributeValue(oMap,"sourceApexField",true,"",parseErrors,out apexField);
				if(ok)
				{
					FieldTypeEnum fieldType = custom ? FieldTypeEnum.CustomSource : FieldTypeEnum.IntrinsicSource;
					this.FieldMappings.MapApexSourceFieldToLDAPTargetField(fieldType,apexField,ldapField);
				}
			}
			return xml.Count;
		}

		/// <summary>
		/// Registers LDAP-to-database maps. enableUpdate defaults to true. When it is false, an
		/// entry keyed by the LDAP field under LDAPSource is set to false. For example,
		/// sourceLDAPField="Mail" with enableUpdate="false" stores "5_mail" = false, which
		/// ListUpdatableFieldsForType then excludes.
		/// </summary>
		private int ParseFieldsForApexTarget(XmlNode fieldsNode,bool custom,StringBuilder parseErrors)
		{
			XmlNodeList xml = fieldsNode.SelectNodes("fieldMap");
			if(fieldsNode==null) { return 0;}
			foreach(XmlNode oMap in xml)
			{
				string apexField,ldapField;
				bool ok=StringUtilities.GetAttributeValue(oMap,"targetApexField",true,"",parseErrors,out apexField);
				ok &= StringUtilities.GetAttributeValue(oMap,"sourceLDAPField",true,"",parseErrors,out ldapField);
				bool update;
				StringUtilities.GetAttributeValue(oMap,"enableUpdate",false, true,parseErrors,out update);
				if(ok)
				{
					FieldTypeEnum fieldType = custom ? FieldTypeEnum.CustomTarget : FieldTypeEnum.IntrinsicTarget;
					this.FieldMappings.MapLDAPSourceFieldToApexTargetField(fieldType,apexField,ldapField);
					if(!update)
					{
						this.FieldMappings.Attributes[this.FieldMappings.GetKeyForTypeField(FieldTypeEnum.LDAPSource,ldapField)]=update;
					}
				}
			}
			return xml.Count;
		}


		/// <summary>
		/// Stores field mappings in both directions. Names are lowercased, and keys have the form
		/// "&lt;type int&gt;_&lt;field&gt;".
		/// </summary>
		protected class CFieldMappings
		{
			/// <summary>
			/// Filled only by MapApexSourceFieldToLDAPTargetField. It links the source key to the
			/// LDAP field and the LDAPTarget key back to the source key.
			/// </summary>
			private Hashtable m_oHash;
			/// <summary>
			/// Maps each type's int value to an ArrayList. For one direction, each mapping adds one
			/// entry to both lists of the pair, so index i in the LDAP list matches index i in the
			/// database list.
			/// </summary>
			private Hashtable m_oFieldsHashedByType;

			/// <summary>
			/// All six types get a list in the constructor, so any enum value returns a (possibly
			/// empty) copy.
			/// </summary>
			public string[] ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum type)
			{
				return (string[])((ArrayList)this.m_oFieldsHashedByType[(int)type]).ToArray(typeof(string));
			}
			/// <summary>
			/// Sorts a copy of the skip indexes, then tests each position by binary search. For
			/// example, list [a,b,c] with skip [2,0] sorts to [0,2] and returns [b].
			/// </summary>
			public string[] ListFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum type,int[] skipIndexes)
			{
				ArrayList fields = new ArrayList();
				ArrayList skip = new ArrayList(skipIndexes);
				skip.Sort();
				int i = 0;
				foreach(string f in (ArrayList)this.m_oFieldsHashedByType[(int)type])
				{
					if(skip.BinarySearch(i)<0)
					{ fields.Add(f);}
					i++;
				}
				return (string[])fields.ToArray(typeof(string));
			}

			/// <summary>
			/// A field with no Attributes entry counts as updatable. The positions of fields marked
			/// false come back in skippedIndexes, which the other overload can take to drop the
			/// matching entries from a parallel list.
			/// </summary>
			public string[] ListUpdatableFieldsForType(LDAPSyncServiceSettings.FieldTypeEnum type,out int[] skippedIndexes)
			{
				ArrayList fields = new ArrayList();
				ArrayList skippedIndex=new ArrayList();
				int i = 0;
				foreach(string f in (ArrayList)this.m_oFieldsHashedByType[(int)type])
				{
					bool update = true;
					string key = this.GetKeyForTypeField(type,f);
					if(this.Attributes.ContainsKey(key))
					{ update = (bool)this.Attributes[key];}
					if(update)
					{ fields.Add(f);}
					else
					{skippedIndex.Add(i);}
					i++;
				}
				skippedIndexes = (int[])skippedIndex.ToArray(typeof(int));
				return (string[])fields.ToArray(typeof(string));
			}

			/// <summary>
			/// Keys come from GetKeyForTypeField and values are bools. Only
			/// ParseFieldsForApexTarget writes to it.
			/// </summary>
			public Hashtable Attributes=new Hashtable();

			public CFieldMappings()
			{
				this.m_oHash = new Hashtable();
				this.m_oFieldsHashedByType = new Hashtable();
				this.m_oFieldsHashedByType[(int)FieldTypeEnum.CustomTarget] = new ArrayList();
				this.m_oFieldsHashedByType[(int)FieldTypeEnum.IntrinsicTarget] = new ArrayList();
				this.m_oFieldsHashedByType[(int)FieldTypeEnum.LDAPSource] = new ArrayList();
				this.m_oFieldsHashedByType[(int)FieldTypeEnum.CustomSource] = new ArrayList();
				this.m_oFieldsHashedByType[(int)FieldTypeEnum.IntrinsicSource] = new ArrayList();
				this.m_oFieldsHashedByType[(int)FieldTypeEnum.LDAPTarget] = new ArrayList();
			}

			/// <summary>
			/// Looks only in m_oHash, so fields registered through
			/// MapLDAPSourceFieldToApexTargetField are never found here.
			/// </summary>
			public bool Contains(FieldTypeEnum fieldType,string field)
			{
				return this.m_oHash.Contains(this.GetKeyForTypeField(fieldType,field));
			}

			/// <summary>
			/// For example, IntrinsicSource with "Account" gives "1_account". Lowercasing makes
			/// lookups case-insensitive.
			/// </summary>
			public string GetKeyForTypeField(FieldTypeEnum fieldType,string field)
			{
				string key = ((int)fieldType).ToString()+"_"+field.ToLower();	// Avoid boxing by converting the Enum to its int value first
				return key;
			}
			/// <summary>
			/// For example, person 42, LDAPTarget and "Mail" give "42_2_mail".
			/// </summary>
			public string GetKeyForPersonTypeField(int personID,FieldTypeEnum fieldType,string field)
			{
				return personID.ToString()+"_"+(int)fieldType+"_"+field.ToLower();
			}

			/// <summary>
			/// The second entry stores the full source key, and
			/// GetSourceApexFieldForLDAPTargetField splits it apart again. A repeated mapping
			/// overwrites the hash entries but is appended to both lists again.
			/// </summary>
			public void MapApexSourceFieldToLDAPTargetField(FieldTypeEnum fieldType,string apexField,string ldapField)
			{
				apexField = apexField.ToLower();
				ldapField = ldapField.ToLower();
				this.m_oHash[this.GetKeyForTypeField(fieldType,apexField)] = ldapField;
				this.m_oHash[this.GetKeyForTypeField(FieldTypeEnum.LDAPTarget,ldapField)] = this.GetKeyForTypeField(fieldType,apexField);
				// Record which fields are being updated
				((ArrayList)this.m_oFieldsHashedByType[(int)FieldTypeEnum.LDAPTarget]).Add(ldapField);
				((ArrayList)this.m_oFieldsHashedByType[(int)fieldType]).Add(apexField);
			} 

			/// <summary>
			/// Records only the two parallel lists. Unlike the opposite direction, it adds no hash
			/// entries.
			/// </summary>
			public void MapLDAPSourceFieldToApexTargetField(FieldTypeEnum fieldType,string targetApexField,string sourceLDAPField)
			{		
				targetApexField = targetApexField.ToLower();
				sourceLDAPField = sourceLDAPField.ToLower();
				// Record which fields are being updated
				((ArrayList)this.m_oFieldsHashedByType[(int)FieldTypeEnum.LDAPSource]).Add(sourceLDAPField);
				((ArrayList)this.m_oFieldsHashedByType[(int)fieldType]).Add(targetApexField);
			} 

			/// <summary>
			/// Reads the type from the first character and the field from position 2 onward, which
			/// works because every enum value is one digit. For example, "0_department" gives
			/// CustomSource and "department". An unmapped field leaves s null, and the Substring
			/// call throws.
			/// </summary>
			public void GetSourceApexFieldForLDAPTargetField(string ldapField,out FieldTypeEnum fieldType,out string apexField)
			{
				string s = (string)this.m_oHash[this.GetKeyForTypeField(FieldTypeEnum.LDAPTarget,ldapField.ToLower())];
				fieldType = (FieldTypeEnum)int.Parse(s.Substring(0,1));
				apexField = s.Substring(2);
			}
				
		}


	}
}
