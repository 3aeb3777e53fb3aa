
/*
 * Holds one company's code, name and a set of key, prefix and flag strings, filled either with
 * fixed placeholder values or from a company XML element. The XML constructor reads each value
 * with ValueString and FailIfNull set, so a missing child element stops construction with an
 * exception naming that element. KeyList joins most of the key values into a single string in a
 * fixed order.
 */
namespace BELMEVEL.Analytics.Classes
{
	internal class dbCompanyKeyItem
	{
		internal string CompanyCode { get; set; }
		internal string CompanyName { get; set; }
		internal string Im50GrnKey { get; set; }
		internal string Im50GrnPrefix { get; set; }     // im11GrnRcp
		internal string Im0SupKey { get; set; }
		internal string Im0SupPrefix { get; set; }      // IM0_SUP, supplier detail
		internal string Im2BuyKey { get; set; }
		internal string Im2BuyPrefix { get; set; }
		internal string Im0CusKey { get; set; }
		internal string Im0CusPrefix { get; set; }      // IM0_CUS, customer detail
		internal string Im50InvKey { get; set; }
		internal string Im50InvPrefix { get; set; }     // IM11_INV, invoice detail
		internal string Im50LotKey { get; set; }
		internal string Im50LotPrefix { get; set; }     // im50LotTra
		internal string Im0PurKey { get; set; }
		internal string Im0PurPrefix { get; set; }      // IM0_PUR, purchase orders
		internal string Im0EstKey { get; set; }
		internal string Im0EstPrefix { get; set; }      // im12Hdr
		internal string Im0OrdKey { get; set; }
		internal string Im0OrdPrefix { get; set; }      // im0Ord and __line
		internal string Im0RmaKey { get; set; }
		internal string Im0RmaPrefix { get; set; }      // im13Rma
		internal string Im40WipInsKey { get; set; }
		internal string Im40WipInsPrefix { get; set; }  // im51Ins
		internal string Im0JobKey { get; set; }
		internal string Im0JobPrefix { get; set; }      // im14, im14_mtl, im14_lab
		internal string Im40EccRevTyp { get; set; }     // im24Rvd
		internal string Im40EccRelTyp { get; set; }     // im48Rel
		/// <summary>
		/// Stored but not part of KeyList, like every prefix, CompanyCode and CompanyName.
		/// </summary>
		internal string im40EccStkLvl { get; set; }
		internal string Im40EccOrdKey { get; set; }   
		internal string Im40EccOrdPrefix { get; set; }
		internal string Im5GtrKey { get; set; }         // im55Gtr
		internal string Im24PayKey { get; set; }         // im24Pay
		internal string im11shm { get; set; }
		internal string im2ActualCst { get; set; }

		/// <summary>
		/// Values are joined with no separator, so each value's position shifts with the lengths of
		/// the values before it. The order differs from the declarations: Im0CusKey comes before
		/// Im2BuyKey, and im2ActualCst sits between Im40EccOrdKey and Im5GtrKey. With the
		/// parameterless constructor's values the result is fifteen "A"s followed by "NACA", 19
		/// characters in all.
		/// </summary>
		internal string KeyList {
			get {
				return Im50GrnKey +
							Im0SupKey +
							Im0CusKey +
							Im2BuyKey +
							Im50InvKey +
							Im50LotKey +
							Im0PurKey +
							Im0EstKey +
							Im0OrdKey +
							Im0RmaKey +
							Im40WipInsKey +
							Im0JobKey +
							Im40EccRevTyp +
							Im40EccRelTyp +
							Im40EccOrdKey +
							im2ActualCst +
							Im5GtrKey + im11shm + Im24PayKey;
			}
		}

		/// <summary>
		/// Sets placeholder values. CompanyCode becomes the four-letter text "NULL", not a null
		/// reference, and every key listed here starts as "A".
		/// </summary>
		internal dbCompanyKeyItem()
		{
			try {
				CompanyCode = "NULL";
				CompanyName = string.Empty;
				Im50GrnKey = Im0SupKey = Im0CusKey = Im2BuyKey = Im50InvKey = Im50LotKey = Im0PurKey =
					Im0EstKey = Im0OrdKey = Im0RmaKey = Im40WipInsKey = Im0JobKey = Im40EccRevTyp =
					Im40EccRelTyp = Im40EccOrdKey = Im5GtrKey = Im24PayKey = "A";
				Im0SupPrefix = Im2BuyPrefix = Im0CusPrefix = Im50InvPrefix = Im50LotPrefix = Im0PurPrefix =
					Im0EstPrefix = Im0OrdPrefix = Im0RmaPrefix = Im40WipInsPrefix = Im0JobPrefix = im40EccStkLvl =
					Im40EccOrdPrefix = string.Empty;
				im11shm = "C";
				im2ActualCst = "N";
			} catch {
				throw;
			}
		}
		
		/// <summary>
		/// CompanyNode must not be null, because ValueString throws ArgumentNullException for it.
		/// Each prefix is read from an element named after its key plus "Prefix", for example
		/// im0SupKey and im0SupKeyPrefix. Because every read sets FailIfNull, the first missing
		/// element throws and no partly filled object is returned. All values are trimmed.
		/// </summary>
		internal dbCompanyKeyItem(System.Xml.Linq.XElement CompanyNode)
		{
			try
			{
				CompanyCode	= CompanyNode.ValueString("Code", "", true);
				CompanyName = CompanyNode.ValueString("Name", "", true);

				Im50GrnKey = CompanyNode.ValueString("im50GrnKey", "", true);
				Im50GrnPrefix = CompanyNode.ValueString("im50GrnKeyPrefix", "", true);
				Im0SupKey = CompanyNode.ValueString("im0SupKey", "", true);
				Im0SupPrefix = CompanyNode.ValueString("im0SupKeyPrefix", "", true);
				Im2BuyKey = CompanyNode.ValueString("im2BuyKey", "", true);
				Im2BuyPrefix = CompanyNode.ValueString("im2BuyKeyPrefix", "", true);
				Im0CusKey = CompanyNode.ValueString("im0CusKey", "", true);
				Im0CusPrefix = CompanyNode.ValueString("im0CusKeyPrefix", "", true);
				Im50InvKey = CompanyNode.ValueString("im50InvKey", "", true);
				Im50InvPrefix = CompanyNode.ValueString("im50InvKeyPrefix", "", true);
				Im50LotKey = CompanyNode.ValueString("im50LotKey", "", true);
				Im50LotPrefix = CompanyNode.ValueString("im50LotKeyPrefix", "", true);
				Im0PurKey = CompanyNode.ValueString("im0PurKey", "", true);
				Im0PurPrefix = CompanyNode.ValueString("im0PurKeyPrefix", "", true);	
				Im0EstKey = CompanyNode.ValueString("im0EstKey", "", true);
				Im0EstPrefix = CompanyNode.ValueString("im0EstKeyPrefix", "", true);
				Im0OrdKey = CompanyNode.ValueString("im0OrdKey", "", true);
				Im0OrdPrefix = CompanyNode.ValueString("im0OrdKeyPrefix", "", true);
				Im0RmaKey = CompanyNode.ValueString("im0RmaKey", "", true);
				Im0RmaPrefix = CompanyNode.ValueString("im0RmaKeyPrefix", "", true);
				Im40WipInsKey = CompanyNode.ValueString("im40WipInsKey", "", true);
				Im40WipInsPrefix = CompanyNode.ValueString("im40WipInsKeyPrefix", "", true);
				Im0JobKey = CompanyNode.ValueString("im0JobKey", "", true);
				Im0JobPrefix = CompanyNode.ValueString("im0JobKeyPrefix", "", true);
				Im40EccRevTyp = CompanyNode.ValueString("im40EccRevTyp", "", true);
				Im40EccRelTyp = CompanyNode.ValueString("im40EccRelTyp", "", true);
				im40EccStkLvl = CompanyNode.ValueString("im40EccStkLvl", "", true);
				Im40EccOrdKey = CompanyNode.ValueString("im40EccOrdKey", "", true);
				Im40EccOrdPrefix = CompanyNode.ValueString("im40EccOrdKeyPrefix", "", true);
				Im5GtrKey = CompanyNode.ValueString("im5GtrKey", "", true);
				Im24PayKey = CompanyNode.ValueString("im24PayKey", "", true);
				im11shm = CompanyNode.ValueString("im11shm", "", true);
				// Only this value is replaced when blank. Any other element that is present but
				// empty is kept as "", so KeyList can come out shorter than it does with the
				// placeholder values.
				im2ActualCst = CompanyNode.ValueString("im2ActualCst", "", true);
				if (string.IsNullOrEmpty(im2ActualCst)) {				// a blank value defaults to N
					im2ActualCst = "N";
				}

			}
			catch
			{
				throw;
			}
		}

	}
}
