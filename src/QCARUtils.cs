/*
 * Wraps image-tracker tasks: triggering autofocus, starting or stopping tracking, and loading a
 * dataset from an absolute path. Loading initializes the tracker first if none exists.
 */
using UnityEngine;

public class QCARUtils {
	
	public enum DataSetLoadStatus
	{
		Loaded,
		NotFound,
		NotLoaded
	}
	
	public delegate void DataSetTrackableBehaviourCreationHandler (DataSetTrackableBehaviour trackableBehaviour);
	
	public QCARUtils () { }
	
	public static void Focus () 
	{
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
	}
	
	public static void SetTrackingEnabled (bool value) 
	{
		ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		// Without an initialized tracker the call does nothing.
		if (tracker != null) 
		{ 
			if (value) {
				tracker.Start();
			}
			else {
				tracker.Stop();
			}
		}
	}
	
	/// <summary>
	/// activeDataSet is assigned only on Loaded; on NotFound or NotLoaded the caller's reference
	/// keeps its previous value.
	/// </summary>
	private static DataSetLoadStatus Load (string datasetToLoad, ref DataSet activeDataSet) 
	{
		if (TrackerManager.Instance.GetTracker<ImageTracker>() == null) {
				TrackerManager.Instance.InitTracker<ImageTracker>();
		}
		
		// Checked before CreateDataSet, so a missing file returns NotFound without creating a
		// dataset.
		if (!DataSet.Exists (datasetToLoad, DataSet.StorageType.STORAGE_ABSOLUTE)) 
		{
			return DataSetLoadStatus.NotFound;
		}
			
		ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		DataSet dataSet = tracker.CreateDataSet();
		
		// On failure the dataset already created by the tracker is neither activated nor returned.
		if (!dataSet.Load (datasetToLoad, DataSet.StorageType.STORAGE_ABSOLUTE))
		{
			return DataSetLoadStatus.NotLoaded;
		}
		tracker.ActivateDataSet(dataSet);
		activeDataSet = dataSet;
	
		return DataSetLoadStatus.Loaded;
	}
}
