/*
 * Stand-in for AUDIO.dll, the NVR programs' native sound output (built here as libAUDIO.so).
 * There is no sound device here, so this library plays the part of one: InitAudio opens it for
 * a PCM format (channels, sample rate, bits per sample) with one second of buffer; Play queues
 * samples into that buffer and returns how many bytes it took (a full buffer drops the rest, as
 * an overrun would); a worker thread consumes the buffer at the format's byte rate, as the sound
 * card would play it. FreeAudio closes the device. Init returns 1 when open, Play and Free 0 or
 * more on success and -1 when the device is not open.
 */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define TICK_MS 20

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t worker;
static int running = 0;
static unsigned char *ring = NULL;
static int ring_size = 0, ring_head = 0, ring_fill = 0;
static int bytes_per_sec = 0;

static void *drain(void *arg)
{
    struct timespec ts = { 0, TICK_MS * 1000000L };
    (void)arg;
    for (;;) {
        int n;
        nanosleep(&ts, NULL);
        pthread_mutex_lock(&lock);
        if (!running) {
            pthread_mutex_unlock(&lock);
            break;
        }
        n = bytes_per_sec * TICK_MS / 1000;
        if (n > ring_fill)
            n = ring_fill;
        ring_head = (ring_head + n) % ring_size;
        ring_fill -= n;
        pthread_mutex_unlock(&lock);
    }
    return NULL;
}

int InitAudio(int channels, int sampleRate, int bitsPerSample)
{
    int rate = channels * sampleRate * (bitsPerSample / 8);
    if (rate <= 0)
        return 0;
    pthread_mutex_lock(&lock);
    if (running) {
        pthread_mutex_unlock(&lock);
        return 1;
    }
    ring = malloc((size_t)rate);
    ring_size = rate;
    ring_head = ring_fill = 0;
    bytes_per_sec = rate;
    running = ring != NULL;
    if (running && pthread_create(&worker, NULL, drain, NULL) != 0)
        running = 0;
    pthread_mutex_unlock(&lock);
    return running ? 1 : 0;
}

int Play(const unsigned char *data, int size)
{
    int taken = 0;
    pthread_mutex_lock(&lock);
    if (!running) {
        pthread_mutex_unlock(&lock);
        return -1;
    }
    while (taken < size && ring_fill < ring_size) {
        ring[(ring_head + ring_fill) % ring_size] = data[taken++];
        ring_fill++;
    }
    pthread_mutex_unlock(&lock);
    return taken;
}

int FreeAudio(void)
{
    pthread_mutex_lock(&lock);
    if (!running) {
        pthread_mutex_unlock(&lock);
        return -1;
    }
    running = 0;
    pthread_mutex_unlock(&lock);
    pthread_join(worker, NULL);
    free(ring);
    ring = NULL;
    ring_size = ring_fill = ring_head = 0;
    return 0;
}
