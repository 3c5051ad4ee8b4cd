using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;

using System.ComponentModel;

namespace Act46WpfApplication.Managers
{
	public class ICollectionViewPlt : ICollectionView
	{
		//Wraps a collection view as an interface class, so bindings recognize it as ICollectionView.
		private readonly ICollectionView _collectionView;

		#region IEnumerable

		public IEnumerator GetEnumerator()
		{
			return _collectionView.GetEnumerator();
		}

		#endregion IEnumerable

		#region INotifyCollectionChanged

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion INotifyCollectionChanged

		#region ICollectionView

		public bool Contains(object item)
		{
			return _collectionView.Contains(item);
		}

		public void Refresh()
		{
			_collectionView.Refresh();
		}

		public IDisposable DeferRefresh()
		{
			return _collectionView.DeferRefresh();
		}

		public bool MoveCurrentToFirst()
		{
			return _collectionView.MoveCurrentToFirst();
		}

		public bool MoveCurrentToLast()
		{
			return _collectionView.MoveCurrentToLast();
		}

		public bool MoveCurrentToNext()
		{
			return _collectionView.MoveCurrentToNext();
		}

		public bool MoveCurrentToPrevious()
		{
			return _collectionView.MoveCurrentToPrevious();
		}

		public bool MoveCurrentTo(object item)
		{
			return _collectionView.MoveCurrentTo(item);
		}

		public bool MoveCurrentToPosition(int position)
		{
			return _collectionView.MoveCurrentToPosition(position);
		}

		/// <summary>
		/// Gets or sets the culture to use during sorting.
		/// </summary>
		public CultureInfo Culture
		{
			get {  return _collectionView.Culture; }
			set {  _collectionView.Culture = value; }
		}
		
		/// <summary>
		/// Gets the underlying collection.
		/// </summary>
		public IEnumerable SourceCollection
		{
			get { return _collectionView.SourceCollection; }
		}
		
		/// <summary>
		/// Gets or sets a callback used to determine if an item is suitable for inclusion in the view.
		/// </summary>
		public Predicate<object> Filter
		{
			get { return _collectionView.Filter; }
			set { _collectionView.Filter = value; }
		}
		
		/// <summary>
		/// Gets a value that indicates whether this view supports filtering via the <see cref="Filter"/> property.
		/// </summary>
		public bool CanFilter
		{
			get { return _collectionView.CanFilter; }
		}
		
		/// <summary>
		/// Gets a collection of <see cref="SortDescription"/> structures that describe how the items in the collection are sorted in the view.
		/// </summary>
		public SortDescriptionCollection SortDescriptions
		{
			get { return _collectionView.SortDescriptions; }
		}
		
		/// <summary>
		/// Gets a value that indicates whether this view supports sorting via the <see cref="SortDescriptions"/> property.
		/// </summary>
		public bool CanSort
		{
			get { return _collectionView.CanSort; }
		}
		
		/// <summary>
		/// Gets a value that indicates whether this view supports grouping via the <see cref="GroupDescriptions"/> property.
		/// </summary>
		public bool CanGroup
		{
			get { return _collectionView.CanGroup; }
		}
		
		/// <summary>
		/// Gets a collection of <see cref="GroupDescription"/> objects that describe how the items in the collection are grouped in the view.
		/// </summary>
		public ObservableCollection<GroupDescription> GroupDescriptions
		{
			get { return _collectionView.GroupDescriptions; }
		}
		
		/// <summary>
		/// Gets the top level groups, constructed according to the descriptions given in GroupDescriptions.
		/// </summary>
		public ReadOnlyObservableCollection<object> Groups
		{
			get { return _collectionView.Groups; }
		}
		
		/// <summary>
		/// Gets a value indicating whether the resulting (filtered) view is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return _collectionView.IsEmpty; }
		}
		
		#endregion ICollectionView
		
		#region ICollectionView Members: Currency
		
		/// <summary>
		/// Gets the item at the cursor position in the view.
		/// </summary>
		public object CurrentItem
		{
			get { return _collectionView.CurrentItem; }
		}
		
		/// <summary>
		/// Gets the ordinal position of the cursor in the view.
		/// </summary>
		public int CurrentPosition
		{
			get { return _collectionView.CurrentPosition; }
		}
		
		/// <summary>
		/// Gets a value that indicates whether the cursor is positioned after the last item in the view.
		/// </summary>
		/// <return>true if the cursor is positioned after the last item in the view; otherwise, false. </return>
		public bool IsCurrentAfterLast 
		{ 
			get { return _collectionView.IsCurrentAfterLast; }
		}
		
		/// <summary>
		/// Gets a value that indicates whether the cursor is positioned before the first item in the view.
		/// </summary>
		/// <return>true if the cursor is positioned before the first item in the view; otherwise, false. </return>
		public bool IsCurrentBeforeFirst 
		{ 
			get { return _collectionView.IsCurrentBeforeFirst; }
		}
		
		#endregion ICollectionView Members: Currency

		#region ICollectionView Members: Events
		
		/// <summary>
		/// Raised when the current item of the view is about to change.
		/// </summary>
		public event CurrentChangingEventHandler CurrentChanging;

		/// <summary>
		/// Raised after the current item of the view has changed.
		/// </summary>
		public event EventHandler CurrentChanged;
	
		#endregion ICollectionView Members: Events
	}
}
