/* Stand-in for the voice codec part of libAngelicaMobile.so (the game engine's native plugin on Android):
 * the entries src/AudioCode.cs DllImports from "AngelicaMobile". Linked into libAngelicaMobile.so with
 * AngelicaMobile.c (src/Assembly-CSharp.csproj, gcc, -lopencore-amrnb).
 *
 * - AudioCode_*: AMR-NB speech at 8000 Hz, 160 samples per 20 ms frame, handed on to Debian's
 *   libopencore-amrnb. The compressed data is the AMR storage form: the magic "#!AMR\n" followed by
 *   the frames, each a header byte (mode in bits 3..6) and the mode's payload. Mode 7 (12.2 kbit/s)
 *   is what the callers ask for: 32 bytes per frame. Float samples are -1..1; the last frame is padded
 *   with silence, so a decoded stream is a whole number of frames long.
 * - float_denoise: a plain denoiser: a DC blocker, then a noise gate on windows of `win` samples whose
 *   threshold follows the quietest window of the buffer (the noise floor); gains glide across each
 *   window so no clicks are added.
 */
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <opencore-amrnb/interf_enc.h>
#include <opencore-amrnb/interf_dec.h>

#define EXPORT __attribute__((visibility("default")))

/* C# bool is marshalled as a 4-byte BOOL */
typedef int BOOL;

#define AMR_FRAME_SAMPLES 160
#define AMR_MAGIC "#!AMR\n"
#define AMR_MAGIC_LEN 6

/* bytes of one stored frame (header byte included) by frame type; 0 = not a valid frame type */
static const int amr_frame_bytes[16] = { 13, 14, 16, 18, 20, 21, 27, 32, 6, 0, 0, 0, 0, 0, 0, 1 };

static int valid_mode(int mode)
{
    return mode >= MR475 && mode <= MR122;
}

static unsigned int frames_for(unsigned int samples)
{
    return (samples + AMR_FRAME_SAMPLES - 1) / AMR_FRAME_SAMPLES;
}

EXPORT unsigned int AudioCode_CalcCompressSize(const void *pDataIn, unsigned int inDataSize, int mode)
{
    (void)pDataIn;
    if (!valid_mode(mode))
        return 0;
    return AMR_MAGIC_LEN + frames_for(inDataSize) * (unsigned int)amr_frame_bytes[mode];
}

/* Encodes `count` samples taken from `read(src, i)`; shared by the float and 16-bit PCM entries. */
static BOOL encode(const void *src, short (*read)(const void *, unsigned int), unsigned int count,
                   unsigned char *out, unsigned int *outSize, int mode)
{
    unsigned int need, frames, f, i, pos;
    short pcm[AMR_FRAME_SAMPLES];
    void *enc;

    if (!out || !outSize || !valid_mode(mode) || (count > 0 && !src))
        return 0;
    frames = frames_for(count);
    need = AMR_MAGIC_LEN + frames * (unsigned int)amr_frame_bytes[mode];
    if (*outSize < need)
        return 0;
    enc = Encoder_Interface_init(0);
    if (!enc)
        return 0;
    memcpy(out, AMR_MAGIC, AMR_MAGIC_LEN);
    pos = AMR_MAGIC_LEN;
    for (f = 0; f < frames; f++) {
        int n;
        for (i = 0; i < AMR_FRAME_SAMPLES; i++) {
            unsigned int k = f * AMR_FRAME_SAMPLES + i;
            pcm[i] = k < count ? read(src, k) : 0;
        }
        n = Encoder_Interface_Encode(enc, (enum Mode)mode, pcm, out + pos, 0);
        if (n <= 0) {
            Encoder_Interface_exit(enc);
            return 0;
        }
        pos += (unsigned int)n;
    }
    Encoder_Interface_exit(enc);
    *outSize = pos;
    return 1;
}

static short read_float(const void *src, unsigned int i)
{
    float v = ((const float *)src)[i] * 32767.0f;
    if (v > 32767.0f)
        v = 32767.0f;
    else if (v < -32768.0f)
        v = -32768.0f;
    return (short)lrintf(v);
}

static short read_pcm16(const void *src, unsigned int i)
{
    const unsigned char *b = (const unsigned char *)src + 2 * (size_t)i;
    return (short)(b[0] | (b[1] << 8)); /* little-endian, as in a WAV file */
}

/* offsetOfByte: where the samples start, in bytes from pDataIn; inDataSize: the sample count */
EXPORT BOOL AudioCode_Compress(const void *pDataIn, unsigned int offsetOfByte, unsigned int inDataSize,
                               unsigned char *pBufferOut, unsigned int *outSize, int mode)
{
    const void *src = pDataIn ? (const unsigned char *)pDataIn + offsetOfByte : 0;
    return encode(src, read_float, inDataSize, pBufferOut, outSize, mode);
}

EXPORT BOOL AudioCode_Compress_PCM(const void *pDataIn, unsigned int offsetOfByte, unsigned int inDataSize,
                                   unsigned char *pBufferOut, unsigned int *outSize, int mode)
{
    const void *src = pDataIn ? (const unsigned char *)pDataIn + offsetOfByte : 0;
    return encode(src, read_pcm16, inDataSize, pBufferOut, outSize, mode);
}

/* Number of whole frames after the magic, or -1 when the data is not AMR storage form. */
static int count_frames(const unsigned char *in, unsigned int size)
{
    unsigned int pos = AMR_MAGIC_LEN;
    int frames = 0;
    if (!in || size < AMR_MAGIC_LEN || memcmp(in, AMR_MAGIC, AMR_MAGIC_LEN) != 0)
        return -1;
    while (pos < size) {
        int bytes = amr_frame_bytes[(in[pos] >> 3) & 0x0F];
        if (bytes == 0 || pos + (unsigned int)bytes > size)
            break;
        pos += (unsigned int)bytes;
        frames++;
    }
    return frames;
}

/* Decoded size in samples */
EXPORT unsigned int AudioCode_CalcDecompressSize(const unsigned char *pDataIn, unsigned int inDataSize)
{
    int frames = count_frames(pDataIn, inDataSize);
    return frames > 0 ? (unsigned int)frames * AMR_FRAME_SAMPLES : 0;
}

/* outSize: room in pBufferOut (floats) on entry, samples written on return */
EXPORT BOOL AudioCode_Decompress(const unsigned char *pDataIn, unsigned int inSize, float *pBufferOut,
                                 unsigned int *outSize)
{
    int frames = count_frames(pDataIn, inSize);
    unsigned int pos = AMR_MAGIC_LEN, written = 0;
    short pcm[AMR_FRAME_SAMPLES];
    void *dec;
    int f, i;

    if (frames <= 0 || !outSize || !pBufferOut)
        return 0;
    if (*outSize < (unsigned int)frames * AMR_FRAME_SAMPLES)
        return 0;
    dec = Decoder_Interface_init();
    if (!dec)
        return 0;
    for (f = 0; f < frames; f++) {
        Decoder_Interface_Decode(dec, pDataIn + pos, pcm, 0);
        pos += (unsigned int)amr_frame_bytes[(pDataIn[pos] >> 3) & 0x0F];
        for (i = 0; i < AMR_FRAME_SAMPLES; i++)
            pBufferOut[written++] = pcm[i] / 32768.0f;
    }
    Decoder_Interface_exit(dec);
    *outSize = written;
    return 1;
}

EXPORT void float_denoise(float *pDataIn, int len, int freq, int win)
{
    const float absFloor = 0.0005f; /* about -66 dBFS: hiss below this is always gated */
    int nwin, w, i;
    float *rms, peak = 0.0f, quiet = -1.0f, thr, prevGain = 1.0f;
    float r, x1 = 0.0f, y1 = 0.0f;

    if (!pDataIn || len <= 0)
        return;
    if (win <= 0)
        win = 160;
    if (freq <= 0)
        freq = 8000;

    /* DC blocker: one-pole high-pass at 40 Hz */
    r = expf(-2.0f * 3.14159265f * 40.0f / (float)freq);
    for (i = 0; i < len; i++) {
        float x = pDataIn[i];
        float y = x - x1 + r * y1;
        x1 = x;
        y1 = y;
        pDataIn[i] = y;
    }

    /* level of each window; the quietest one is taken as the noise floor */
    nwin = (len + win - 1) / win;
    rms = (float *)malloc(sizeof(float) * (size_t)nwin);
    if (!rms)
        return;
    for (w = 0; w < nwin; w++) {
        int start = w * win, end = start + win < len ? start + win : len;
        double sum = 0.0;
        for (i = start; i < end; i++)
            sum += (double)pDataIn[i] * pDataIn[i];
        rms[w] = (float)sqrt(sum / (end - start));
        if (rms[w] > peak)
            peak = rms[w];
        if (quiet < 0.0f || rms[w] < quiet)
            quiet = rms[w];
    }

    /* Gate what stays near the noise floor; a buffer without quiet parts keeps everything. */
    thr = 2.0f * quiet;
    if (thr > 0.1f * peak)
        thr = 0.1f * peak;
    if (thr < absFloor)
        thr = absFloor;

    for (w = 0; w < nwin; w++) {
        int start = w * win, end = start + win < len ? start + win : len;
        float gain = rms[w] >= thr ? 1.0f : (rms[w] / thr) * (rms[w] / thr);
        for (i = start; i < end; i++) {
            float t = (float)(i - start + 1) / (float)(end - start);
            pDataIn[i] *= prevGain + (gain - prevGain) * t;
        }
        prevGain = gain;
    }
    free(rms);
}
