/*
 * Marks a trigger line that calls OnCharacterTriggerLine when an object tagged Character enters,
 * then turns off its collider. While the object is active, its material's _Color alpha pulses
 * between 1 and 0. The fade-out helper drains _FloatY in steps, hides the line, and then restores
 * _FloatY to 1.
 */
using UnityEngine;
using System.Collections;

public class HastilityRodsLine : MonoBehaviour {

	public delegate void voiddelegte();
	/// <summary>
	/// Called without a null check, so it must be assigned before a Character can reach the line.
	/// </summary>
	public voiddelegte OnCharacterTriggerLine;		// Event CallBack函式
	public Collider m_boxCollider;

	public Material m_lineMaterial;					// 頂部圖片材料
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Character"))
		{
			// Waring： 在觸發第一次後，取消碰撞功能，甚至關閉顯示，是因為，
			// 此情況允許玩家重疊兩個判定而觸發事件兩次以上，會報錯。
			// 於是取消一切顯示  讓人無法察覺，原則上不會影響玩家觀賞動畫。
			m_boxCollider.enabled = false;
			OnCharacterTriggerLine();	// 有觸發碰撞感應到玩家的情況
		}
	}
	// Use this for initialization
	void Start () {
		// 啟動淡入淡出
		if (null != m_lineMaterial)
		{	base.StartCoroutine(IELoopFadeMat(m_lineMaterial, 0.2f));	
		}			
	}

	// 線條的淡出關閉
	private void FadeOutSliderMat(Material mat, float durtion)
    {
        if (null != mat)
        {
            StartCoroutine(IEFadeOutSliderMat(mat, durtion));
        }
    }
	
	// 線條的淡出關閉，死亡後的關閉
    private IEnumerator IEFadeOutSliderMat(Material mat, float durtion)
    {
        // 死亡前逃跑線 時
        float matHpPercent = 1.0f;
        // 更新線條材質的填充區域0.1秒向下降
        float delay = 0.1f; 
        // 開始夾
        while (matHpPercent > 0)
        {   // 上至下統去1/(0.1/持續時間)
            // Each 0.1 s step removes 0.1/durtion, so durtion 1.0 gives ten steps and about one
            // second in all. durtion must be above 0 for the loop to end.
            matHpPercent -= delay / durtion;
				mat.SetFloat("_FloatY", matHpPercent);
            yield return new WaitForSeconds(delay);
        }
        // 崩潰隱藏
        mat.SetFloat("_FloatY", 0.0f);
        // After hiding, _FloatY is set back to 1, so the material shows full when the line is next
        // shown.
        NGUITools.SetActive(gameObject, false);			// 關掉線
        // 再度設定為1.0f 進行修改讓材料恢復原狀
        mat.SetFloat("_FloatY", 1.0f);
    }
    /// <summary>
    /// 由下到上漸漸淡出
    /// </summary>
    private IEnumerator IELoopFadeMat(Material mat, float loopTime)
    {
			float onceSecond = 0.1f;
			// With loopTime 0.2, each 0.1 s step moves alpha by 0.5. Alpha goes 1, 0.5, 0, 0.5, 1,
			// so one full pulse takes 0.4 s.
			float onceExchange =  onceSecond/ loopTime;
			float color_a = 1.0f;
			Color color = mat.GetColor("_Color");
			bool fadeout = true;
			// 程序啟動生效
			while (gameObject.activeSelf)
			{
				if (fadeout)
				{
					color_a -= onceExchange;
					color.a = color_a;
					mat.SetColor("_Color", color);
					if (color_a <= 0.0f)
					{
						// Clamping the stored value at each turn makes the next step start from
						// exactly 0 or 1.
						color_a = 0;
						fadeout = false;
					}
				}
				else
				{
					color_a += onceExchange;
					color.a = color_a;
					mat.SetColor("_Color", color);
					if (color_a >= 1f)
					{
						color_a = 1;
						fadeout = true;
					}
				}
				yield return new WaitForSeconds(onceSecond);
			}
    }
}
