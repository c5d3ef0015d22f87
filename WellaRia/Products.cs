/*
 * Describes the sellable product bundles and works out which one fits a set of selected features.
 * Fixed tables give each product's short name, description, starting price and feature flags, and
 * GetAll ORs every FeatureEnum value together for the full bundle. FindCheapestProduct compares
 * those flags and prices across every ProductEnum value, and the trial and upgrade checks build on
 * it to decide whether to suggest another product and to compose the message shown to the user.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Products
	{
		#region "GetName()"

		public static string GetName(ProductEnum product)
		{
			switch(product)
			{
				case ProductEnum.InstantHR:
					return("iHR");
				case ProductEnum.InstantFMLA:
					return("iFMLA");
				case ProductEnum.InstantBenefits:
					return("iBenefits");
				case ProductEnum.InstantPositionControl:
					return("iPositionControl");
				case ProductEnum.InstantEquipment:
					return("iEquipment");
				case ProductEnum.InstantTraining:
					return("iTraining");
				// Any value without its own case, InstantLeave included, falls through to the
				// iLeave name; GetDescription and GetStartingPrice follow the same pattern.
				default:	// iLeave
					return("iLeave");
			}
		}

		#endregion

		#region "GetDescription()"

		public static string GetDescription(ProductEnum product)
		{
			switch(product)
			{
				case ProductEnum.InstantHR:
					return("leave, time & attendance, tardiness, timecards, benefits, position control, "+
						"compensation, equipment, education, continuing ed, training, licensing, "+
						"certifications, succession, performance reviews, and communications");
				case ProductEnum.InstantFMLA:
					return("federal FMLA, state family & medical leave, and disability leave");
				case ProductEnum.InstantBenefits:
					return("benefits and communications");
				case ProductEnum.InstantPositionControl:
					return("position control, compensation, and communications");
				case ProductEnum.InstantEquipment:
					return("equipment and communications");
				case ProductEnum.InstantTraining:
					return("education, continuing education, and training");
				default:	// iLeave
					return("leave, time & attendance, tardiness, and timecards");
			}
		}

		#endregion

		#region "GetStartingPrice()"

		public static int GetStartingPrice(ProductEnum product)
			// returns the cheapest one-employee price for the product
		{
			switch(product)
			{
				// These prices drive FindCheapestProduct; iBenefits, iPositionControl, iEquipment
				// and iTraining tie at 500, so among those the enum order breaks the tie.
				case ProductEnum.InstantHR:
					return(1000);
				case ProductEnum.InstantFMLA:
					return(1500);
				case ProductEnum.InstantBenefits:
					return(500);
				case ProductEnum.InstantPositionControl:
					return(500);
				case ProductEnum.InstantEquipment:
					return(500);
				case ProductEnum.InstantTraining:
					return(500);
				default:	// iLeave
					return(750);
			}
		}

		#endregion

		#region "GetDefaultFeatures()"

		public static void GetDefaultFeatures(ProductEnum product, out FeatureEnum features, out FeatureXtraEnum extras)
		{
			// FMLA gets a fixed minimal set with federal FMLA as its only extra, instead of its
			// full GetFeatures bundle.
			if (product == ProductEnum.InstantFMLA)
			{
				features = FeatureEnum.ReviewsCommunication | FeatureEnum.PersonalInformation | FeatureEnum.USFeatures;
				extras = FeatureXtraEnum.FederalFMLA;
			}
			else
			{
				features = GetFeatures(product);
				extras = (FeatureXtraEnum)0;
				// Any other product whose bundle includes Leave starts with vacation, sick and
				// personal leave extras; InstantBenefits, for example, has no Leave and ends with
				// no extras.
				if ((features & FeatureEnum.Leave) != 0)
				{
					extras = extras | FeatureXtraEnum.VacationLeave;
					extras = extras | FeatureXtraEnum.SickLeave;
					extras = extras | FeatureXtraEnum.PersonalLeave;
				}
			}

		}

		#endregion

		#region "GetFeatures()"

		// returns the features that go with the product (in the cheapest combination)
		public static FeatureEnum GetFeatures(ProductEnum product)
		{
			FeatureEnum always;

			// some features are always included in the minimum product
			always = FeatureEnum.PositionControl |
				FeatureEnum.ReviewsCommunication | FeatureEnum.Succession |
				FeatureEnum.EmergencyContacts | FeatureEnum.PersonalInformation |
				FeatureEnum.USFeatures | FeatureEnum.Portraits;
			switch(product)
			{
				case ProductEnum.InstantHR:
					// InstantHR includes every defined feature, so it can satisfy any feature set
					// FindCheapestProduct is asked about.
					return(Products.GetAll());
				case ProductEnum.InstantFMLA:
					return(always | FeatureEnum.Expenses | FeatureEnum.Leave | FeatureEnum.Tardiness |
						FeatureEnum.Timecards | FeatureEnum.Benefits);
				case ProductEnum.InstantBenefits:
					return(always | FeatureEnum.Benefits);
				case ProductEnum.InstantPositionControl:
					return(always);
				case ProductEnum.InstantEquipment:
					return(always | FeatureEnum.Equipment);
				case ProductEnum.InstantTraining:
					return(always | FeatureEnum.EducationTraining | FeatureEnum.SkillsUnions);
				case ProductEnum.InstantLeave:
					return(always |
						FeatureEnum.Projects | FeatureEnum.Leave | FeatureEnum.Tardiness | FeatureEnum.Timecards);
				// Unlisted product values get the same bundle as InstantLeave, matching the iLeave
				// fallback in the other tables.
				default:
					return(always |
						FeatureEnum.Projects | FeatureEnum.Leave | FeatureEnum.Tardiness | FeatureEnum.Timecards);
			}
		}

		#endregion

		#region "RemoveUnlicensedFeatures()"

		public static FeatureEnum RemoveUnlicensedFeatures(FeatureEnum features, ProductEnum productID)
		{
			FeatureEnum productFeatures;

			productFeatures = Products.GetFeatures(productID);
			// Bitwise AND keeps only the given flags that the product's bundle contains; every
			// other bit is dropped.
			return(features & productFeatures);
		}

		#endregion

		#region "GetAll()"

		private static FeatureEnum GetAll()
		{
			FeatureEnum features;

			features = 0;
			// OR-ing every named value sets each defined bit; names that combine other bits or
			// equal zero add nothing new.
			foreach(FeatureEnum oneFeature in Enum.GetValues(typeof(FeatureEnum)))
			{
				features = features | oneFeature;
			}
			return(features);
		}

		#endregion

		#region "FindCheapestProduct()"

		public static ProductEnum FindCheapestProduct(ProductEnum currentProduct, FeatureEnum targetFeatures)
		{
			ProductEnum bestProduct;
			int bestPrice;

			// Undefined bits are masked off first so a stray flag cannot make every product fail
			// the superset test.
			targetFeatures = targetFeatures & Products.GetAll();
			bestProduct = ProductEnum.InstantHR;
			bestPrice = Int32.MaxValue;
			// Enum.GetValues yields products sorted by underlying value, and the strict less-than
			// keeps the earliest one on a price tie. InstantHR covers every defined feature, so at
			// least it qualifies and the result always covers the target. Example: a target of
			// only Equipment matches iHR at 1000 and iEquipment at 500, returning iEquipment.
			foreach(ProductEnum testProduct in Enum.GetValues(typeof(ProductEnum)))
			{
				FeatureEnum productFeatures;

				productFeatures = Products.GetFeatures(testProduct);
				int testPrice;

				// determine the cost of this product when used as written
				testPrice = Products.GetStartingPrice(testProduct);

				// A product qualifies only if its feature set is a superset of the target.
				if ((targetFeatures & productFeatures) == targetFeatures)
					if (testPrice < bestPrice)
					{
						bestProduct = testProduct;
						bestPrice = testPrice;
					}
			}
			return(bestProduct);
		}

		#endregion

		#region "ShouldChangeTrial()"

		public static bool ShouldChangeTrial(ProductEnum product, FeatureEnum features, FeatureXtraEnum extras,
			out string text, out ProductEnum bestProduct)
		{
			bool shouldChangeProduct;
			int productPrice;
			string productName;
			int bestProductPrice;

			productPrice = Products.GetStartingPrice(product);
			productName = "\""+Products.GetName(product)+"\"";
			text = "You are using the trial for "+productName+". "+Environment.NewLine+Environment.NewLine;
			shouldChangeProduct = false;

			// test whether the product bundle is the best for the selected features
			bestProduct = FindCheapestProduct(product, features);
			bestProductPrice = Products.GetStartingPrice(bestProduct);
			// Any different best product triggers a change, whether it costs more or less; the
			// price comparison only picks the wording of the first sentence.
			if (bestProduct != product)
			{
				string productName2;

				shouldChangeProduct = true;
				productName2 = "\""+Products.GetName(bestProduct)+"\"";
				if (bestProductPrice > productPrice)
				{
					text = text + "To track everything that you selected, you would need to purchase "+
						productName2+" instead of "+
						productName + ". ";
					text = text + productName2 + " tracks " +
						Products.GetDescription(bestProduct) + ". ";
				}
				else
				{
					text = text + "Based on the features that you selected, you would need to purchase "+productName2+" instead of "+
						productName + ". ";
					text = text + productName2 + " tracks " +
						Products.GetDescription(bestProduct) + ". ";
				}
			}

			return(shouldChangeProduct);
		}

		#endregion

		#region "ShouldUpgradeProduct()"

		public static bool ShouldUpgradeProduct(ProductEnum product, FeatureEnum features,
			out string text, out ProductEnum requiredProduct)
			// this method is here to avoid duplicate entry of these features both here (for new employee
			// wizard) and in the configure employee wizard
		{
			bool shouldUpgradeProduct;
			int currentProductPrice;

			shouldUpgradeProduct = false;
			currentProductPrice = Products.GetStartingPrice(product);
			text = "You are using \""+Products.GetName(product)+"\". "+Environment.NewLine+
				Environment.NewLine;
			// The current product's own features are added to the selection, so the required
			// product never drops anything the user already has. Example: on iBenefits (500)
			// selecting Equipment, only iHR covers both, and at 1000 this returns true.
			requiredProduct = Products.FindCheapestProduct(product, features | Products.GetFeatures(product));
			if (requiredProduct != product)
				if (currentProductPrice < Products.GetStartingPrice(requiredProduct))
				{
					string productName;
					productName = "\""+Products.GetName(requiredProduct)+"\"";

					text = text + "To track everything that you selected, you would need to upgrade to "+productName+". "+
						"Some of your selections will not be available unless you upgrade.";
					shouldUpgradeProduct = true;
				}
			return(shouldUpgradeProduct);
		}

		#endregion
	}
}
