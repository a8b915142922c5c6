using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN.Promotion
{
	/// <summary>
	/// The AdsType values of the promotion service's rows that choose a popup; 4 is the double popup.
	/// </summary>
	public enum PRIDALINDisplayType
	{
		AlertPopup = 1,
		ImagePopup = 2,
		MorePopup = 3
	}

	/// <summary>
	/// The promotion service's rows, sorted for the screens that show them. A row's DisplayType picks
	/// its slot ("1" START, "2" HOME, "3" EXIT) and its AdsType the slot's popup; a later row of a slot
	/// sets the slot again. Images arrive after their download, so the data reads them from the row's
	/// element when it is shown.
	/// </summary>
	public class WebData
	{
		static WebData m_instance;
		public static WebData instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new WebData();
				}
				return m_instance;
			}
		}

		public int gameStartAdType, homeAdType, exitAdType;
		public Dictionary<string, object> OtherAds = new Dictionary<string, object>();
		public MoreButtonData moreButtonData = new MoreButtonData();
		Dictionary<string, List<PRIDALINPromotionElement>> slotRows = new Dictionary<string, List<PRIDALINPromotionElement>>();

		public void Add(PRIDALINPromotionElement element)
		{
			if (element.AdsType == "3")
			{
				moreButtonData.moreElements.Add(new MoreElement(element));
			}
			if (element.IsBanner)
			{
				moreButtonData.moreBannerElements.Add(new MoreBannerElement(element));
				PRIDALINMorePopUp.Instance.BannerElements.Add(element);
			}

			string slot = element.DisplayType == "1" ? "START" : element.DisplayType == "2" ? "HOME" : element.DisplayType == "3" ? "EXIT" : null;
			if (slot == null)
			{
				return;
			}
			if (!slotRows.ContainsKey(slot))
			{
				slotRows[slot] = new List<PRIDALINPromotionElement>();
			}
			List<PRIDALINPromotionElement> rows = slotRows[slot];
			rows.Add(element);

			int adType = int.Parse(element.AdsType);
			if (slot == "START")
			{
				gameStartAdType = adType;
			}
			else if (slot == "HOME")
			{
				homeAdType = adType;
			}
			else
			{
				exitAdType = adType;
			}

			if (adType == (int)PRIDALINDisplayType.AlertPopup)
			{
				OtherAds[slot] = new AlertData(element);
			}
			else if (adType == (int)PRIDALINDisplayType.ImagePopup)
			{
				OtherAds[slot] = new ImagePopUpData(rows.FindAll(row => row.AdsType == "2"));
			}
			else if (adType == 4)
			{
				OtherAds[slot] = new DoublePopupData(rows.GetRange(0, System.Math.Min(2, rows.Count)));
			}
		}
	}

	public class MoreButtonData
	{
		public List<MoreElement> moreElements = new List<MoreElement>();
		public List<MoreBannerElement> moreBannerElements = new List<MoreBannerElement>();
	}

	/// <summary>
	/// A start alert's texts and colours; the colours go through PRIDALINStartAlert.HexToColor when the
	/// alert reads them.
	/// </summary>
	public class AlertData
	{
		PRIDALINPromotionElement element;

		public AlertData(PRIDALINPromotionElement element)
		{
			this.element = element;
		}

		public string gameName { get { return element.GameName; } }
		public string buttonYesText { get { return element.ButtonText; } }
		public string buttonNoText { get { return "No"; } }
		public string backGroundMessage { get { return element.BackgroundMessage; } }
		public string url { get { return element.StoreURL; } }
		public Color headerColor { get { return PRIDALINStartAlert.Instance.HexToColor(element.HeaderColor); } }
		public Color headerTextColor { get { return PRIDALINStartAlert.Instance.HexToColor(element.HeaderTextColor); } }
		public Color buttonColor { get { return PRIDALINStartAlert.Instance.HexToColor(element.ButtonColor); } }
		public Color buttonTextColor { get { return PRIDALINStartAlert.Instance.HexToColor(element.ButtonTextColor); } }
		public Color backGroundColor { get { return PRIDALINStartAlert.Instance.HexToColor(element.BackgroundColor); } }
		public Color backGroundTextColor { get { return PRIDALINStartAlert.Instance.HexToColor(element.BackgroundTextColor); } }
	}

	/// <summary>
	/// The image rows of one slot; each showing of the popup moves counter on to the next image.
	/// </summary>
	public class ImagePopUpData
	{
		List<PRIDALINPromotionElement> elements;
		public int counter;

		public ImagePopUpData(List<PRIDALINPromotionElement> elements)
		{
			this.elements = elements;
		}

		public List<Texture2D> textures { get { return elements.ConvertAll(element => element.Image_Texture); } }
		public List<string> urls { get { return elements.ConvertAll(element => element.StoreURL); } }
	}

	/// <summary>
	/// The two games a double popup shows.
	/// </summary>
	public class DoublePopupData
	{
		public List<PRIDALINPromotionElement> elements;

		public DoublePopupData(List<PRIDALINPromotionElement> elements)
		{
			this.elements = elements;
		}
	}

	public class MoreElement
	{
		PRIDALINPromotionElement element;

		public MoreElement(PRIDALINPromotionElement element)
		{
			this.element = element;
		}

		public string GameName { get { return element.GameName; } }
		public string storeUrl { get { return element.StoreURL; } }
		public Texture2D texture { get { return element.ImageLogo_Texture; } }
	}

	public class MoreBannerElement
	{
		PRIDALINPromotionElement element;

		public MoreBannerElement(PRIDALINPromotionElement element)
		{
			this.element = element;
		}

		public Texture2D texture { get { return element.Banner_Texture; } }
	}
}
