using UnityEngine;

namespace FenbeNia
{
	/// <summary>
	/// Framework Root. This is a Class, where there is a must instance in scene first place.
	/// <para><![CDATA[ Is There is a instance of this class when in playmode? ]]></para>
	/// <para><![CDATA[ public class YourClass : FrameworkRoot { ... } ]]></para>
	/// </summary>
	public class FrameworkRoot : PrinoToSingletonGameObject<FrameworkRoot>
	{
		////////////////////////////////////////
		protected override void Awake()
		{
			// Keeps the duplicate check, so only one root survives when scenes load another.
			base.Awake();
			if (this != null) DontDestroyOnLoad(gameObject);
		}
		
		////////////////////////////////////////
		public virtual void Start()
		{
		}
	}
}
