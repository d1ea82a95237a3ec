// Stand-in for the Vuforia (QCAR) AR SDK and the phone's camera: the camera device, the image tracker and its datasets, kept as running state (fresh again on EngineHost.Reset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public static class QCARRuntimeUtilities
{
    // Vuforia runs only on the phone platforms.
    public static bool IsQCAREnabled()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
}

// The Android player bridge; the device is not here, so its calls are logged.
public class AndroidUnityPlayer
{
    public void InitializePlatform()
    {
        Debug.Log("AndroidUnityPlayer.InitializePlatform");
    }
}

public class QCARWrapper
{
    static QCARWrapper instance = new QCARWrapper();
    static QCARWrapper() { EngineHost.Resetting += () => instance = new QCARWrapper(); }
    public static QCARWrapper Instance { get { return instance; } }

    public bool CameraRunning { get; private set; }
    public bool TrackerRunning { get; private set; }

    public bool CameraDeviceStartCamera()
    {
        if (!CameraRunning)
            Debug.Log("CameraDevice.StartCamera");
        CameraRunning = true;
        return true;
    }

    public bool CameraDeviceStopCamera()
    {
        if (CameraRunning)
            Debug.Log("CameraDevice.StopCamera");
        CameraRunning = false;
        return true;
    }

    public bool ImageTrackerStart()
    {
        TrackerRunning = true;
        return true;
    }

    public void ImageTrackerStop()
    {
        TrackerRunning = false;
    }
}

public class CameraDevice
{
    public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO }

    static CameraDevice instance = new CameraDevice();
    static CameraDevice() { EngineHost.Resetting += () => instance = new CameraDevice(); }
    public static CameraDevice Instance { get { return instance; } }

    // Each call is a request to the camera (a trigger-auto mode focuses once per call), so each is logged.
    public bool SetFocusMode(FocusMode mode)
    {
        Debug.Log("CameraDevice.SetFocusMode(" + mode + ")");
        return true;
    }
}

public class TrackerManager
{
    static TrackerManager instance = new TrackerManager();
    static TrackerManager() { EngineHost.Resetting += () => instance = new TrackerManager(); }
    public static TrackerManager Instance { get { return instance; } }

    readonly Dictionary<Type, object> trackers = new Dictionary<Type, object>();

    public T GetTracker<T>() where T : class
    {
        object tracker;
        return trackers.TryGetValue(typeof(T), out tracker) ? (T)tracker : null;
    }

    public T InitTracker<T>() where T : class, new()
    {
        T tracker = GetTracker<T>();
        if (tracker == null)
            trackers[typeof(T)] = tracker = new T();
        return tracker;
    }
}

// Its running state is the one QCARWrapper keeps.
public class ImageTracker
{
    public bool Start()
    {
        return QCARWrapper.Instance.ImageTrackerStart();
    }

    public void Stop()
    {
        QCARWrapper.Instance.ImageTrackerStop();
    }

    public DataSet CreateDataSet()
    {
        return new DataSet();
    }

    // Only a loaded dataset can be activated.
    public bool ActivateDataSet(DataSet dataSet)
    {
        return dataSet != null && dataSet.Path != null;
    }
}

// A dataset is its .xml file on disk.
public class DataSet
{
    public enum StorageType { STORAGE_ABSOLUTE }

    public string Path { get; private set; }

    public static bool Exists(string name, StorageType storageType)
    {
        return !string.IsNullOrEmpty(name) && File.Exists(name);
    }

    public bool Load(string name, StorageType storageType)
    {
        if (!Exists(name, storageType))
            return false;
        try
        {
            new XmlDocument().Load(name);
        }
        catch (XmlException)
        {
            return false;
        }
        Path = name;
        return true;
    }
}
