/*
 * Pairs an item index with its GameObject for a list view.
 */
using UnityEngine;

public class CListViewItem
{
	public int 			m_Index;
	public GameObject 	m_GameObject;
}
