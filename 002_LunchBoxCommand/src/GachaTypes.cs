/*
 * Converts gacha server responses into client-side models: the list of courses, the prize
 * breakdown of one course, and the items from one draw. Each model is filled in its constructor
 * from the matching GachaServer payload. A course's price entries are folded into flat fields by
 * switching on eGachaPriceType. Start and end dates are parsed with one fixed format under the
 * invariant culture, so a date string in any other layout throws.
 */
using System;
using System.Collections.Generic;

public class GachaTypes
{
	/// <summary>
	/// These values are the type codes sent in the server's price entries. GachaInfoData casts the
	/// raw int to this enum, so renumbering a member changes how prices are decoded.
	/// </summary>
	public enum eGachaPriceType
	{
		FREE = 1,
		GP = 2,
		GOLD = 3,
		ADVERTISING = 4,
		REPETITION = 5,
		TICKET = 6,
		LUNCHTIME_FREE = 7,
	};
	
	/// <summary>
	/// Used with DateTime.ParseExact. A value without the seconds part, or with a different
	/// separator, throws FormatException.
	/// </summary>
	private static readonly string GACHA_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss"; 

	public class GachaCourseInfo
	{
		public int course_id;
		public string course_name;
		public string entry;
		public string performance;
		public string info;
		public System.DateTime start_date;
		public System.DateTime end_date;	
		public int gp_rest;
		public int price_gp;
		public int price_gold_egg;
		public int free_num;
		/// <summary>
		/// Stays -1 when the course has no TICKET price entry. PopupGachaContinue sets the ticket
		/// icon only when the id is above 0.
		/// </summary>
		public int ticket_id = -1;
		public int ticket_rest;
		public int repetition_num;
		public int price_repetition;
		public int advertising;
	}

	public class GachaInfoData
	{
		public bool bPopupAdvertising;
		public List<GachaCourseInfo> gachaCourseInfos = new List<GachaCourseInfo>();

		/// <summary>
		/// Every price entry writes only the fields for its own type. ADVERTISING, LUNCHTIME_FREE
		/// and unknown codes match no case and are ignored. If a type appears twice, the later
		/// entry overwrites the earlier one.
		/// </summary>
		public GachaInfoData(GachaServer.RecievedGachaCourses recieveData)
		{
			bPopupAdvertising = false;
			// Any positive advertising value turns the flag on; zero or a negative value leaves it
			// false.
			if(recieveData.advertising > 0){				
				bPopupAdvertising = true;
			}
			
			foreach (var courese in recieveData.data)
			{
				GachaCourseInfo course = new GachaCourseInfo();
				course.course_id = courese.course_id;
				course.course_name = courese.course_name;
				// "D4" pads to at least four digits: 7 becomes "0007", and 12345 stays "12345".
				course.entry = courese.course_entry.ToString("D4");
				course.performance = courese.course_performance.ToString("D4");
				// The server sends line breaks as a backslash followed by n. This turns them into
				// real newlines for display.
				course.info = courese.course_info.Replace("\\n", "\n");
				if (courese.price.Count > 0)
				{
					foreach (var prices in courese.price)
					{
						int type = prices.type;
						var value = prices.value;
						var rest = prices.rest;
						var option = prices.option;

						switch ((eGachaPriceType)type)
						{
						case eGachaPriceType.FREE:
							course.free_num = rest;
							course.advertising = option;
							break;
						case eGachaPriceType.GP:
							course.price_gp = value;
							course.gp_rest = rest;
							break;
						case eGachaPriceType.GOLD:
							course.price_gold_egg = value;
							break;
						case eGachaPriceType.TICKET:
							course.ticket_id = option;
							course.ticket_rest = rest;
							break;
						case eGachaPriceType.REPETITION:
							course.repetition_num = option;
							course.price_repetition = value;
							break;
						}
					}
				}
				// Dates are parsed after the price loop. A bad date throws out of the constructor,
				// so the caller gets no object at all.
				course.start_date = System.DateTime.ParseExact(courese.start_date, GACHA_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
				course.end_date = System.DateTime.ParseExact(courese.end_date, GACHA_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
				gachaCourseInfos.Add(course);
			}
		}
	}
	
	public class CourseItemData
	{
		public string item_name;
		public string info;
	}

	public class GachaCourseDetail
	{
	
		public string header = string.Empty;
		public string footer = string.Empty;
		public List<CategoryData> category_data = new List<CategoryData>();
		/// <summary>
		/// A null response leaves an empty header, footer and category list, so callers can still
		/// loop over category_data safely.
		/// </summary>
		public GachaCourseDetail(GachaServer.RecievedGachaCourseDetail recieveData)
		{
			if ( recieveData == null )
			{
				return;
			}
			header = recieveData.data.header;
			footer = recieveData.data.footer;
		 	category_data = new List<CategoryData>();

			foreach (var data in recieveData.data.category_data)
			{
				var category = new CategoryData();
				category.category_name = data.category_name;
				category.category_item = new List<CategoryData.CategoryItem>();
				foreach (var item in data.category_item)
				{
					var categoryItem = new CategoryData.CategoryItem();
					categoryItem.id = item.id;
					categoryItem.name = item.name;
					categoryItem.probability = item.probability;
					// Any nonzero value counts as set; for example, 2 gives true.
					categoryItem.pick_up = item.pick_up == 0 ? false : true;
					categoryItem.limited = item.limited == 0 ? false : true;
					category.category_item.Add(categoryItem);
				}
				
				this.category_data.Add(category);
			}
		}
		public class CategoryData
		{
			public string category_name = string.Empty;
			public List<CategoryItem> category_item = new List<CategoryItem>();

			public class CategoryItem
			{
				public int	id;
				public string name = string.Empty;
				public string probability = string.Empty;
				public bool pick_up;
				public bool limited;
			}
		}
	}

	public class GachaResultData
	{
		public string track_number = "0";
		public bool advertising;
		public List<Item> items = new List<Item>();

		/// <summary>
		/// Neither recieveData nor its data may be null; there is no guard here as there is in
		/// GachaCourseDetail.
		/// </summary>
		public GachaResultData(GachaServer.RecievedGachaResult recieveData)
		{
			GachaServer.RecievedGachaResult.GachaResult result = recieveData.data;
			this.track_number = result.track_number;
			// Any positive server value marks the result as advertised.
			this.advertising = result.advertising > 0;

			foreach (var itemset in result.item)
			{
				Item item = new Item();
				item.performance   = itemset.performance;
				item.egg_color     = itemset.egg_color;
				item.win_flag      = itemset.win_flag;
				item.item_id       = itemset.item_id;
				item.value         = itemset.item_value;
				item.sub_item_value = itemset.sub_item_value;
				items.Add(item);
			}
		}

		public class Item
		{
			public int performance;
			public int egg_color;
			public int win_flag;
			public int item_id;
			public int value = 0;
			public int sub_item_value = 0;
		}
	}
}
