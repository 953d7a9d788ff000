/*
 * Wraps three Android media listener interfaces as Unity Java proxies. When Java fires a
 * completion, preparation or sound-load event, each proxy passes an integer id to its C# callback:
 * the player's audio session id, or the SoundPool sample id.
 */
namespace PelviNia.AndroidNativeAudio
{
    using System;
    using UnityEngine;
    
    public class OnCompletionListener : AndroidJavaProxy
    {
        public Action<int> Callback;
        
        public OnCompletionListener(Action<int> callback) : 
                base("android.media.MediaPlayer$OnCompletionListener")
        {
            this.Callback = callback;
        }
        
        /// <summary>
        /// Unity routes the Java interface call to this method by matching its name, so renaming it
        /// would stop the callback. The session id lets the receiver tell which player finished.
        /// </summary>
        private void onCompletion(AndroidJavaObject mediaPlayer)
        {
            this.Callback(mediaPlayer.Call<int>("getAudioSessionId"));
        }
    }
    
    public class OnLoadCompleteListener : AndroidJavaProxy
    {
        
        public Action<int> Callback;
        
        public OnLoadCompleteListener(Action<int> callback) : 
                base("android.media.SoundPool$OnLoadCompleteListener")
        {
            this.Callback = callback;
        }
        
        /// <summary>
        /// Only the sample id is forwarded.
        /// </summary>
        void onLoadComplete(AndroidJavaObject soundPool, int sampleId, int status)
        {
            this.Callback(sampleId);
        }
    }
    
    public class OnPreparedListener : AndroidJavaProxy
    {
        
        public Action<int> Callback;
        
        public OnPreparedListener(Action<int> callback) : 
                base("android.media.MediaPlayer$OnPreparedListener")
        {
            this.Callback = callback;
        }
        
        private void onPrepared(AndroidJavaObject mediaPlayer)
        {
            this.Callback(mediaPlayer.Call<int>("getAudioSessionId"));
        }
    }
}
