// The game writes SoundManager.MSoundManager / SoundManager.CommonSoundList from the global namespace.
global using SoundManager = CommonWorkFlow.SoundManager;
