/*
 * Lists the audio file formats a sound can be identified as.
 */
namespace ShootinGallery
{
    public enum SoundFileType { WAV, MP3, MIDI, WMA }
}
