/*
 * Stand-in for emap.dll, the NVR client's native e-map (a map of the sites with their cameras,
 * which marks camera events and shows the picture of one camera), built here as libemap.so.
 * It has the entry points NVRClient's EMapCtrl calls and keeps what it is given: the devices
 * (LoadDeviceInfo reads "<path>devices.txt", one camera a line: server, camera number and name,
 * separated by tabs, as the client writes it), the events of each camera by kind and the frames
 * of the camera it shows. It reports them in "<path>emap.txt", written again after each call,
 * and prints each call other than VideoData on stdout.
 * <path> is the folder CreateEMap is given (a plain prefix of file names: the client's paths are
 * Windows paths, which are file names of the current folder under Mono).
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_DEVICES 256

typedef struct {
    char server[128];
    char name[128];
    int channel;
    int events[3];      /* motion, sensor, alarm */
    int status;         /* of the last event */
} Device;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int created, shown, authority, moves;
static char path[1024];
static Device devices[MAX_DEVICES];
static int device_count;
static long frames, frame_bytes;
static int last_codec;
static unsigned last_width, last_height;

static const char *kind_name(int kind)
{
    return kind == 2 ? "sensor" : kind == 4 ? "alarm" : "motion";
}

/* Writes the report; called with the lock held. */
static void report(void)
{
    char file[1100];
    FILE *f;
    if (!created)
        return;
    snprintf(file, sizeof(file), "%semap.txt", path);
    f = fopen(file, "w");
    if (f == NULL)
        return;
    fprintf(f, "shown %d\nauthority %d\nmoved %d\n", shown, authority, moves);
    fprintf(f, "frames %ld bytes %ld last codec %d %ux%u\n", frames, frame_bytes, last_codec, last_width, last_height);
    fprintf(f, "devices %d\n", device_count);
    for (int i = 0; i < device_count; i++)
        fprintf(f, "%s\t%d\t%s\tmotion %d\tsensor %d\talarm %d\tstatus %d\n", devices[i].server, devices[i].channel,
                devices[i].name, devices[i].events[0], devices[i].events[1], devices[i].events[2], devices[i].status);
    fclose(f);
}

static Device *find_device(const char *server, int channel)
{
    for (int i = 0; i < device_count; i++)
        if (devices[i].channel == channel && strcmp(devices[i].server, server) == 0)
            return &devices[i];
    return NULL;
}

/* A new device entry (NULL when the table is full). */
static Device *add_device(const char *server, int channel, const char *name)
{
    Device *d;
    if (device_count >= MAX_DEVICES)
        return NULL;
    d = &devices[device_count++];
    memset(d, 0, sizeof(*d));
    snprintf(d->server, sizeof(d->server), "%s", server);
    snprintf(d->name, sizeof(d->name), "%s", name);
    d->channel = channel;
    return d;
}

int CreateEMap(void *hWnd, const char *strPath)
{
    pthread_mutex_lock(&lock);
    created = 1;
    shown = authority = moves = 0;
    device_count = 0;
    frames = frame_bytes = 0;
    snprintf(path, sizeof(path), "%s", strPath ? strPath : "");
    report();
    pthread_mutex_unlock(&lock);
    printf("emap: created (window %p, folder %s)\n", hWnd, path);
    fflush(stdout);
    return 1;
}

int DestroyEMap(void)
{
    pthread_mutex_lock(&lock);
    shown = 0;
    report();
    created = 0;
    pthread_mutex_unlock(&lock);
    printf("emap: destroyed\n");
    fflush(stdout);
    return 1;
}

/* Reads the device list again; the events kept for a camera still in it stay. */
void LoadDeviceInfo(void)
{
    char file[1100], line[512];
    Device old[MAX_DEVICES];
    int old_count;
    FILE *f;

    pthread_mutex_lock(&lock);
    memcpy(old, devices, sizeof(Device) * device_count);
    old_count = device_count;
    device_count = 0;
    snprintf(file, sizeof(file), "%sdevices.txt", path);
    f = fopen(file, "r");
    while (f != NULL && fgets(line, sizeof(line), f) != NULL) {
        char *server = strtok(line, "\t\r\n"), *no = strtok(NULL, "\t\r\n"), *name = strtok(NULL, "\r\n");
        Device *d;
        if (server == NULL || no == NULL)
            continue;
        d = add_device(server, atoi(no), name ? name : "");
        for (int i = 0; d != NULL && i < old_count; i++) {
            if (old[i].channel == d->channel && strcmp(old[i].server, d->server) == 0) {
                memcpy(d->events, old[i].events, sizeof(d->events));
                d->status = old[i].status;
            }
        }
    }
    if (f != NULL)
        fclose(f);
    report();
    pthread_mutex_unlock(&lock);
    printf("emap: %d devices loaded from %s\n", device_count, file);
    fflush(stdout);
}

void SetAuthority(int bAuth)
{
    pthread_mutex_lock(&lock);
    authority = bAuth;
    report();
    pthread_mutex_unlock(&lock);
    printf("emap: authority %d\n", bAuth);
    fflush(stdout);
}

void ShowEMap(int bShow)
{
    pthread_mutex_lock(&lock);
    shown = bShow;
    report();
    pthread_mutex_unlock(&lock);
    printf("emap: %s\n", bShow ? "shown" : "hidden");
    fflush(stdout);
}

/* The e-map window follows the main window. */
void MoveDlg(void)
{
    pthread_mutex_lock(&lock);
    moves++;
    report();
    pthread_mutex_unlock(&lock);
}

void SetCameraEvent(int nEventType, const char *lpServerName, int nChannel, int nStatus)
{
    int kind = nEventType == 2 ? 1 : nEventType == 4 ? 2 : 0;
    Device *d;
    pthread_mutex_lock(&lock);
    d = find_device(lpServerName ? lpServerName : "", nChannel);
    if (d == NULL)
        d = add_device(lpServerName ? lpServerName : "", nChannel, "");
    if (d != NULL) {
        d->events[kind]++;
        d->status = nStatus;
    }
    report();
    pthread_mutex_unlock(&lock);
    printf("emap: %s event, %s camera %d, status %d\n", kind_name(nEventType), lpServerName ? lpServerName : "", nChannel, nStatus);
    fflush(stdout);
}

int VideoData(int codecid, unsigned int width, unsigned int height, const unsigned char *pData, int nSize)
{
    pthread_mutex_lock(&lock);
    if (pData != NULL && nSize > 0) {
        frames++;
        frame_bytes += nSize;
        last_codec = codecid;
        last_width = width;
        last_height = height;
        report();
    }
    pthread_mutex_unlock(&lock);
    return nSize;
}
