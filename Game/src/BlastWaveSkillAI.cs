/*
 * Plays the skill's sound, waits one second, moves the blast wave to (0, 30, 0) over two seconds,
 * then ends the skill and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BlastWaveSkillAI : BaseSkill {
    public GameObject m_objBlastWave;

    private Vector3 m_v3To = new Vector3(0, 30, 0);

    private void Start() {
        StartCoroutine(Show());
    }

    private IEnumerator Show() {
        // Sound index is the skill ID minus one, so skill 1 plays sound 0.
        m_am.PlayCharacterSkillSound(m_nSkillID - 1);
        yield return new WaitForSeconds(1);

        TweenPosition.Begin(m_objBlastWave, 2, m_v3To);
        // Matches the tween's two-second duration, so the object is not destroyed mid-motion.
        yield return new WaitForSeconds(2);

        SkillEnd();
        Destroy(gameObject);
    }
}
