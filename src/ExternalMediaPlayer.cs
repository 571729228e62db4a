/// <summary>
/// Music Shuffle Mode
/// </summary>
public enum MP_MusicShuffleMode {
    /// <summary>
    /// The system's default shuffle mode.
    /// </summary>
    Default = 0,
    
	/// <summary>
    /// Do not shuffle the playback queue.
    /// </summary>
    Off = 1,
    
	/// <summary>
    /// Shuffle the songs in the playback queue.
    /// </summary>
    Songs = 2,
    
	/// <summary>
    /// Shuffle the albums in the playback queue.
    /// </summary>
    Albums = 3    
}

/// <summary>
/// Music Repeat Mode
/// </summary>
public enum MP_MusicRepeatMode {    
    /// <summary>
    /// The system's default repeat mode.
    /// </summary>
    Default = 0,
    
	/// <summary>
    /// Never repeat the playback queue.
    /// </summary>
    None = 1,
    
	/// <summary>
    /// Repeat the current song.
    /// </summary>
    One = 2,
    
	/// <summary>
    /// Repeat the playback queue.
    /// </summary>
    All = 3
}


/// <summary>
/// Music Playback State
/// </summary>
public enum MP_MusicPlaybackState {
    /// <summary>
    /// The music player is stopped.
    /// </summary>
    Stopped = 0,
    
	/// <summary>
    /// The music player is playing.
    /// </summary>
    Playing = 1,
    
	/// <summary>
    /// The music player is paused.
    /// </summary>
    Paused = 2,
    
	/// <summary>
    /// The music player has been interrupted.
    /// </summary>
    MPMInterrupted = 3,
    
	/// <summary>
    /// The music player is seeking forward.
    /// </summary>
    SeekingForward = 4,
    
	/// <summary>
    /// The music player is seeking backward.
    /// </summary>
    SeekingBackward = 5
}
