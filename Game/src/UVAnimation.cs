using System.Collections;
using UnityEngine;

/// <summary>
/// Shows cells of a texture sheet of m_nColumns by m_nRows on this object's material. A cell is
/// given as (column, row), both counted from 1, rows from the top.
/// </summary>
public class UVAnimation : MonoBehaviour
{
    public int m_nColumns = 1;
    public int m_nRows = 1;
    public Color m_color = Color.white;

    private int mPlayID = 0;

    public void SetUVColor(Color color)
    {
        m_color = color;
        renderer.material.SetColor("_Color", color);
    }

    public void ShowSingle(Vector2[] cells)
    {
        ++mPlayID;
        ShowCell(cells[0]);
    }

    /// <summary>
    /// Steps through the cells, interval seconds each, once or over and over.
    /// </summary>
    public void ShowPartAnimation(Vector2[] cells, bool loop, float interval)
    {
        StartCoroutine(PlayCells(cells, loop, interval, ++mPlayID));
    }

    private IEnumerator PlayCells(Vector2[] cells, bool loop, float interval, int playID)
    {
        do
        {
            for (int i = 0; i < cells.Length; i++)
            {
                ShowCell(cells[i]);
                yield return new WaitForSeconds(interval);
                if (playID != mPlayID)
                {
                    yield break;
                }
            }
        }
        while (loop);
    }

    private void ShowCell(Vector2 cell)
    {
        Vector2 offset = new Vector2((cell.x - 1) / m_nColumns, 1f - cell.y / m_nRows);
        renderer.material.SetTextureOffset("_MainTex", offset);
    }
}
