/*
 * Shows a long grid of items in a scroll panel while keeping objects only for the rows near the
 * visible area. Initialize hooks ScrollListUpdated to the panel's update callback, and
 * SetItemsCount must follow it to size the content. On each update the viewport is mapped to an
 * index range, missing cells are taken from the pool, and cells that left the range are returned
 * to it. ElementCreated and ElementDeleted report every bind and unbind with the item index, so
 * listeners can fill each reused object.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualScrollList
{
	//Возвращает созданный элемент и его индекс
	public delegate void ElementInvokeHandler( GameObject element, int index );

	public ElementInvokeHandler ElementCreated;

	public ElementInvokeHandler ElementDeleted;

	/// <summary>
	/// Maps item index to the live cell object; holds only indices inside the last computed range.
	/// </summary>
	private Dictionary<int, GameObject> activeElements;

	private Pool elementPool;

	private GameObject elementPrefab;

	private Vector2 elementSize;

	/// <summary>
	/// Scratch list reused by ScrollListUpdated, because keys cannot be removed from activeElements
	/// while it is being enumerated.
	/// </summary>
	private List<int> elementsToDelete;

	private Vector2 fullSize;

	private int itemsCount;

	/// <summary>
	/// Extra vertical offset applied when the content is shorter than the panel; see SetItemsCount.
	/// </summary>
	private float offsetToTop;

	/// <summary>
	/// Set to -1 so the next update always rebuilds, even if the range is unchanged.
	/// </summary>
	private int prevMaxIndex;

	private int prevMinIndex;

	private int rows;

	private UIScrollableHorizontalPanelBase scrollPanel;

	/// <summary>
	/// Recycles cell objects: Get reactivates a queued one or instantiates a copy of source, and
	/// Delete deactivates and queues it. Destroy only reaches queued objects, not ones in use.
	/// </summary>
	public class Pool
	{
		public GameObject source;

		private Queue<GameObject> items;

		public Pool( GameObject source )
		{
			this.source = source;
			items = new Queue<GameObject>();
		}

		public void Delete( GameObject item )
		{
			item.SetActive( false );
			items.Enqueue( item );
		}

		public void Destroy()
		{
			foreach ( GameObject item in items )
				GameObject.Destroy( item );
		}

		public GameObject Get()
		{
			GameObject item;

			if ( items.Count == 0 )
				item = (GameObject) GameObject.Instantiate( source );
			else
				item = items.Dequeue();

			item.gameObject.SetActive( true );

			return item;
		}
	}
	private int Columns = 3;

	public void Clear()
	{
		foreach ( KeyValuePair<int, GameObject> keyElement in activeElements )
		{
			GameObject element = keyElement.Value;

			element.transform.parent = null;
			elementPool.Delete( element );

			if ( ElementDeleted != null )
				ElementDeleted( element, keyElement.Key );
		}

		activeElements.Clear();
		// Resetting the previous range forces ScrollListUpdated to repopulate on its next call.
		prevMinIndex = -1;
		prevMaxIndex = -1;
	}

	private Vector3 IndexToPosition( int index )
	{
		// Row-major layout. With 3 columns, index 7 gives x = 1 * width and y = 2 * height +
		// offsetToTop.
		return new Vector3( ( index % Columns * elementSize.x ), Mathf.FloorToInt( index / Columns ) * elementSize.y + offsetToTop, 0f );
	}

	public void Initialize( UIScrollableHorizontalPanelBase scrollPanel, GameObject elementPrefab, int Columns = 3 )
	{
		this.scrollPanel = scrollPanel;
		this.elementPrefab = elementPrefab;
		this.Columns = Columns;
		elementSize = elementPrefab.GetComponent<UIContainer>().size;
		// Plain assignment, so it replaces any handler already on the panel.
		scrollPanel.OnUpdated = ScrollListUpdated;
		activeElements = new Dictionary<int, GameObject>();
		elementsToDelete = new List<int>();
		elementPool = new Pool( this.elementPrefab );

		prevMinIndex = -1;
		prevMaxIndex = -1;
	}

	public void RefreshItems()
	{
		// Fires ElementCreated again for each live cell so listeners can rebind contents without
		// recreating objects.
		foreach ( KeyValuePair<int, GameObject> item in activeElements )
			if ( ElementCreated != null )
				ElementCreated( item.Value, item.Key );
	}

	private void ScrollListUpdated()
	{
		// Nothing is built until SetItemsCount gives a positive count.
		if ( activeElements != null && itemsCount > 0 )
		{
			Vector3 bottomLeft = scrollPanel.ScrollRoot.transform.InverseTransformPoint( scrollPanel.transform.TransformPoint( new Vector3( -scrollPanel.size.x * 0.5f, -scrollPanel.size.y * 0.5f - elementSize.y, 0 ) ) );

			// Two rows of margin on each side keep cells ready before they scroll in. Example with
			// height 100 and bottomLeft.y 250: firstRow = 2 - 2 = 0. With a 400-high panel:
			// lastRow = floor(850 / 100) + 2 = 10, giving indices 0 to 32 for 3 columns before
			// clamping.
			int firstRow = Mathf.FloorToInt( bottomLeft.y / elementSize.y ) - 2;
			int lastRow = Mathf.FloorToInt( ( bottomLeft.y + scrollPanel.size.y + elementSize.y * 2 ) / elementSize.y ) + 2;

			int minIndex = firstRow * Columns;
			int maxIndex = ( lastRow * Columns + Columns - 1 );

			minIndex = Mathf.Clamp( minIndex, 0, itemsCount - 1 );
			maxIndex = Mathf.Clamp( maxIndex, 0, itemsCount - 1 );

			if ( minIndex != prevMinIndex || maxIndex != prevMaxIndex )
			{
				prevMinIndex = minIndex;
				prevMaxIndex = maxIndex;
				for ( int i = minIndex; i <= maxIndex; i++ )
				{
					if ( !activeElements.ContainsKey( i ) )
					{
						GameObject newElement = elementPool.Get();
						newElement.transform.parent = scrollPanel.ScrollRoot;
						newElement.transform.localScale = Vector3.one;
						// Adds half a cell so the pivot lands at the cell centre.
						newElement.transform.localPosition = IndexToPosition( i ) + new Vector3( elementSize.x * 0.5f, elementSize.y * 0.5f, 0 );

						// Listeners run before the cell is registered in activeElements.
						if ( ElementCreated != null )
							ElementCreated( newElement, i );

						activeElements.Add( i, newElement );
					}
				}

				foreach ( KeyValuePair<int, GameObject> keyElement in activeElements )
				{
					if ( keyElement.Key < minIndex || keyElement.Key > maxIndex )
					{
						if ( ElementDeleted != null )
							ElementDeleted( keyElement.Value, keyElement.Key );
						elementsToDelete.Add( keyElement.Key );
					}
				}
				for ( int i = 0; i < elementsToDelete.Count; i++ )
				{
					int key = elementsToDelete[i];
					GameObject element = activeElements[key];
					element.transform.parent = scrollPanel.transform;

					elementPool.Delete( element );
					activeElements.Remove( key );
				}
				elementsToDelete.Clear();
			}
		}
	}

	public void ScrollToIndex( int index )
	{
		if ( scrollPanel.size.y <= fullSize.y )
			scrollPanel.SetScroll( new Vector2( 0f, -( index * elementSize.y - scrollPanel.size.y ) - scrollPanel.size.y * 0.5f - elementSize.y * 0.5f ) );
	}

	public void ScrollToTop()
	{
		// Example: 1000-high content in a 400-high panel scrolls to -600.
		scrollPanel.SetScroll( new Vector2( 0, -( fullSize.y - scrollPanel.size.y ) ) );
	}

	public void SetItemsCount( int itemsCount )
	{
		this.itemsCount = itemsCount;

		// Example: 10 items in 3 columns gives 4 rows.
		rows = Mathf.CeilToInt( (float) this.itemsCount / Columns );

		fullSize = new Vector2( scrollPanel.size.x, rows * elementSize.y );
		scrollPanel.SetTotalContentSize( fullSize.x, fullSize.y );

		// Example: a 500-high panel with 400-high content gives 100.
		offsetToTop = Mathf.Max( 0f, scrollPanel.size.y - fullSize.y );
	}
}
