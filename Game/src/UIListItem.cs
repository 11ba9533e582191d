/*
 * Serves as the base for entries in a UIList: it holds the bound data, the index and the owning
 * list. It also caches the transform, tracks selection and a redraw flag, and can wire NGUI
 * buttons to call a method on the item by name.
 */
using UnityEngine;

public class UIListItem : MonoBehaviour
{
		public object data;
		public int index = 0;

		public UIList viewList;

		private bool mIsSelect = false;
		private Transform mCacheTransform;
	
		protected bool isRedraw = false;

		//用缓存而不是每次调用的方式可以提升微小的性能
		public Transform cacheTransform {
				get {
						if (mCacheTransform == null) {
								mCacheTransform = transform;
						}
						return mCacheTransform;
				}
		}

		public virtual bool isSelect {
				get {
						return mIsSelect;
				}
		
				set {
						// Setting the same value returns early, so overrides can rely on work
						// after this point running only on a real change.
						if (mIsSelect == value) {
								return;
						}
						mIsSelect = value;
				}
		}

		public virtual void Initialize ()
		{
				isRedraw = false;
		}

		public virtual void OnDelete ()
		{
				//如果子可回收列表项中有申请的资源，需要释放资源文件
		}

		public virtual void Redraw ()
		{
				// Initialize resets this flag, so it stays true from the first Redraw until the
				// item is reinitialized.
				isRedraw = true;
		}
	
		protected void InitNguiBtn (NguiButton btn, string methodName)
		{
				// A null button is ignored, and a valid one is enabled and set to call methodName
				// on this item's GameObject.
				if (btn != null) {
						btn.m_objTarget = gameObject;
						btn.m_strOnClick = methodName;
						btn.gameObject.SetActive (true);
				}
		}
}
