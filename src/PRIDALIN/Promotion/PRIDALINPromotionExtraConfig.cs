/*
 * Lazily created singleton holding the promotion button-click clip and its volume; SetConfig
 * stores both. PlayBtnClickSound plays the clip at the world origin only when a clip is set and
 * the global listener volume is above zero.
 */
namespace PRIDALIN.Promotion
{
	using UnityEngine;
	
	public class PRIDALINPromotionExtraConfig
	{
		static PRIDALINPromotionExtraConfig m_instance;
		public static PRIDALINPromotionExtraConfig Instance {
			get {
				if (m_instance == null) {
					m_instance = new PRIDALINPromotionExtraConfig ();
				}
				return m_instance;
			}
		}
		
		AudioClip m_btnClickSound;
		public AudioClip btnClickSound {
			get {
				return m_btnClickSound;
			}
		}
		float m_volume = 1.0f;

		public float volume {
			get {
				return m_volume;
			}
			set {
				m_volume = value;
			}
		}

		public void SetConfig (AudioClip clip, float volume = 1)
		{
			m_btnClickSound = clip;
			m_volume = volume;
		}

		public void PlayBtnClickSound ()
		{
			if (AudioListener.volume>0 && m_btnClickSound != null) {
				AudioSource.PlayClipAtPoint (m_btnClickSound, Vector3.zero, m_volume);
			}
		}
		
	
	}
}
