/*
 * Stand-in for NvrFS.dll, the NVR's native reader of the recorder's disk (built here as
 * libNvrFS.so). It reads the recording store that the NVR stand-in writes (layout at the top of
 * stubs/NvrServer/Store.cs): under the folder "C:\ProgramData\NVR\Store" of the current
 * directory, <camera "01">/<yyyyMMdd>/<HHmmss>.jpg, one JPEG frame per recorded second, named by
 * local time.
 *
 * Cameras are named by zero-terminated ASCII numbers ("01"). Open returns 1 when the store is
 * there; CameraOpen returns 1 when the camera has recordings; the reads return 0 on success.
 *   Read_Day     one byte per day of the month (index 0 = day 1): 1 = the day has recordings
 *   Read_Hour    one byte per hour of the day, Read_Minute one per minute of an hour
 *   Read3        the first frame at or after a time of that day (ymdhms: year, month, day,
 *                hour, minute, second); it sets the camera's read position
 *   Read_Next2   the frame after the read position (on to later days), Read_Prev2 the one before
 * A frame read copies the JPEG to data (*len: the buffer's size on entry, the frame's on return)
 * and fills hdr with the frame's 52-byte header (DATA_REF below, little-endian).
 */
#include <dirent.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define STORE_ROOT   "C:\\ProgramData\\NVR\\Store"
#define MAX_CAMERAS  64
#define MAX_DAYS_SCAN 366
#define CODEC_JPEG   4
#define FRAME_INTRA  1

#pragma pack(push, 1)
typedef struct {
    uint16_t year, month, weekday, day, hour, minute, second, millisecond;
} SYSTEMTIME16;

typedef struct {
    SYSTEMTIME16 tmData;     /* UTC */
    SYSTEMTIME16 tmLocal;    /* local time */
    uint32_t dwSize;         /* frame bytes */
    uint8_t byChannel, byCodec, byFrameType, byFlag;
    uint16_t wDataType, wDataInfo1, wDataInfo2;  /* 0 = video */
    uint8_t byDst, byReserved;
    uint32_t dwSequence;     /* local time as seconds since 1970 */
} DATA_REF;
#pragma pack(pop)

typedef struct {
    char cam[8];
    time_t pos;              /* local time of the frame read last */
} CURSOR;

static int opened = 0;
static CURSOR cursors[MAX_CAMERAS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static int is_dir(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

static void day_path(char *buf, size_t n, const char *cam, int y, int m, int d)
{
    snprintf(buf, n, "%s/%s/%04d%02d%02d", STORE_ROOT, cam, y, m, d);
}

/* Marks the recorded seconds of a day: sec[hh*3600+mm*60+ss] = 1. Returns the count. */
static int scan_day(const char *cam, int y, int m, int d, unsigned char *sec)
{
    char path[512];
    int count = 0;
    DIR *dir;
    struct dirent *e;
    memset(sec, 0, 86400);
    day_path(path, sizeof path, cam, y, m, d);
    dir = opendir(path);
    if (!dir)
        return 0;
    while ((e = readdir(dir)) != NULL) {
        int hh, mm, ss;
        char ext[8];
        if (strlen(e->d_name) == 10 && sscanf(e->d_name, "%2d%2d%2d.%3s", &hh, &mm, &ss, ext) == 4 &&
            strcmp(ext, "jpg") == 0 && hh < 24 && mm < 60 && ss < 60) {
            sec[hh * 3600 + mm * 60 + ss] = 1;
            count++;
        }
    }
    closedir(dir);
    return count;
}

static CURSOR *cursor_of(const char *cam)
{
    int i;
    for (i = 0; i < MAX_CAMERAS; i++)
        if (cursors[i].cam[0] && strcmp(cursors[i].cam, cam) == 0)
            return &cursors[i];
    for (i = 0; i < MAX_CAMERAS; i++)
        if (!cursors[i].cam[0]) {
            snprintf(cursors[i].cam, sizeof cursors[i].cam, "%s", cam);
            cursors[i].pos = 0;
            return &cursors[i];
        }
    return NULL;
}

static void to_systime(const struct tm *t, SYSTEMTIME16 *s)
{
    s->year = (uint16_t)(t->tm_year + 1900);
    s->month = (uint16_t)(t->tm_mon + 1);
    s->weekday = (uint16_t)t->tm_wday;
    s->day = (uint16_t)t->tm_mday;
    s->hour = (uint16_t)t->tm_hour;
    s->minute = (uint16_t)t->tm_min;
    s->second = (uint16_t)t->tm_sec;
    s->millisecond = 0;
}

/* Reads the frame of local time t into data/hdr. Returns 0, or -1 if it cannot be read. */
static int read_frame(const char *cam, time_t t, unsigned char *data, unsigned char *hdr, int *len)
{
    char path[512];
    struct tm lt, ut;
    FILE *f;
    long size;
    DATA_REF ref;
    localtime_r(&t, &lt);
    gmtime_r(&t, &ut);
    snprintf(path, sizeof path, "%s/%s/%04d%02d%02d/%02d%02d%02d.jpg", STORE_ROOT, cam,
             lt.tm_year + 1900, lt.tm_mon + 1, lt.tm_mday, lt.tm_hour, lt.tm_min, lt.tm_sec);
    f = fopen(path, "rb");
    if (!f)
        return -1;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (size <= 0 || size > *len || fread(data, 1, (size_t)size, f) != (size_t)size) {
        fclose(f);
        return -1;
    }
    fclose(f);
    memset(&ref, 0, sizeof ref);
    to_systime(&ut, &ref.tmData);
    to_systime(&lt, &ref.tmLocal);
    ref.dwSize = (uint32_t)size;
    ref.byChannel = (uint8_t)atoi(cam);
    ref.byCodec = CODEC_JPEG;
    ref.byFrameType = FRAME_INTRA;
    ref.byDst = (uint8_t)(lt.tm_isdst > 0);
    ref.dwSequence = (uint32_t)t;
    memcpy(hdr, &ref, sizeof ref);
    *len = (int)size;
    return 0;
}

static time_t local_time(int y, int m, int d, int hh, int mm, int ss)
{
    struct tm t;
    memset(&t, 0, sizeof t);
    t.tm_year = y - 1900;
    t.tm_mon = m - 1;
    t.tm_mday = d;
    t.tm_hour = hh;
    t.tm_min = mm;
    t.tm_sec = ss;
    t.tm_isdst = -1;
    return mktime(&t);
}

/*
 * Finds the recorded second nearest to 'from' in direction dir (+1 later, -1 earlier),
 * 'from' itself included, looking day by day up to MAX_DAYS_SCAN days; day_only keeps to the
 * day of 'from'. Returns the local time, or -1.
 */
static time_t find_frame(const char *cam, time_t from, int dir, int day_only)
{
    static unsigned char sec[86400];
    struct tm lt;
    int day, s;
    localtime_r(&from, &lt);
    s = lt.tm_hour * 3600 + lt.tm_min * 60 + lt.tm_sec;
    for (day = 0; day < MAX_DAYS_SCAN; day++) {
        struct tm dt = lt;
        dt.tm_mday += dir * day;
        dt.tm_hour = 12; dt.tm_min = 0; dt.tm_sec = 0; dt.tm_isdst = -1;
        mktime(&dt);
        if (day > 0)
            s = dir > 0 ? 0 : 86399;
        if (scan_day(cam, dt.tm_year + 1900, dt.tm_mon + 1, dt.tm_mday, sec) > 0) {
            for (; s >= 0 && s < 86400; s += dir)
                if (sec[s])
                    return local_time(dt.tm_year + 1900, dt.tm_mon + 1, dt.tm_mday, s / 3600, (s / 60) % 60, s % 60);
        }
        if (day_only)
            break;
    }
    return (time_t)-1;
}

int Open(int nMode)
{
    (void)nMode;
    opened = is_dir(STORE_ROOT);
    return opened ? 1 : 0;
}

int Close(void)
{
    pthread_mutex_lock(&lock);
    opened = 0;
    memset(cursors, 0, sizeof cursors);
    pthread_mutex_unlock(&lock);
    return 0;
}

int CameraOpen(const char *cam)
{
    char path[512];
    snprintf(path, sizeof path, "%s/%s", STORE_ROOT, cam);
    return opened && is_dir(path) ? 1 : 0;
}

int Read_Day(const char *cam, int year, int month, unsigned char *days)
{
    char path[512];
    unsigned char sec[86400];
    int d;
    if (!opened)
        return -1;
    memset(days, 0, 31);
    for (d = 1; d <= 31; d++) {
        day_path(path, sizeof path, cam, year, month, d);
        if (is_dir(path) && scan_day(cam, year, month, d, sec) > 0)
            days[d - 1] = 1;
    }
    return 0;
}

int Read_Hour(const char *cam, int year, int month, int day, unsigned char *hours)
{
    unsigned char sec[86400];
    int s;
    if (!opened)
        return -1;
    memset(hours, 0, 24);
    scan_day(cam, year, month, day, sec);
    for (s = 0; s < 86400; s++)
        if (sec[s])
            hours[s / 3600] = 1;
    return 0;
}

int Read_Minute(const char *cam, int year, int month, int day, int hour, int dst, unsigned char *minutes)
{
    unsigned char sec[86400];
    int s;
    (void)dst;
    if (!opened || hour < 0 || hour > 23)
        return -1;
    memset(minutes, 0, 60);
    scan_day(cam, year, month, day, sec);
    for (s = hour * 3600; s < (hour + 1) * 3600; s++)
        if (sec[s])
            minutes[(s / 60) % 60] = 1;
    return 0;
}

int Read3(const char *cam, const unsigned short *ymdhms, int dst, unsigned char *data, unsigned char *hdr, int *len)
{
    time_t t;
    int ret = -1;
    CURSOR *c;
    (void)dst;
    if (!opened)
        return -1;
    pthread_mutex_lock(&lock);
    t = find_frame(cam, local_time(ymdhms[0], ymdhms[1], ymdhms[2], ymdhms[3], ymdhms[4], ymdhms[5]), 1, 1);
    if (t != (time_t)-1 && read_frame(cam, t, data, hdr, len) == 0 && (c = cursor_of(cam)) != NULL) {
        c->pos = t;
        ret = 0;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

static int read_step(const char *cam, int dir, unsigned char *data, unsigned char *hdr, int *len)
{
    CURSOR *c;
    time_t t;
    int ret = -1;
    if (!opened)
        return -1;
    pthread_mutex_lock(&lock);
    c = cursor_of(cam);
    if (c && c->pos != 0) {
        /* The second next to the read position is the usual case; else the day is scanned. */
        t = c->pos + dir;
        if (read_frame(cam, t, data, hdr, len) == 0) {
            c->pos = t;
            ret = 0;
        } else if ((t = find_frame(cam, c->pos + dir, dir, 0)) != (time_t)-1 && read_frame(cam, t, data, hdr, len) == 0) {
            c->pos = t;
            ret = 0;
        }
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

/* Every frame of the store is an intra frame, so iFrameOnly changes nothing. */
int Read_Next2(const char *cam, unsigned char *data, unsigned char *hdr, int *len, int iFrameOnly)
{
    (void)iFrameOnly;
    return read_step(cam, 1, data, hdr, len);
}

int Read_Prev2(const char *cam, unsigned char *data, unsigned char *hdr, int *len, int iFrameOnly)
{
    (void)iFrameOnly;
    return read_step(cam, -1, data, hdr, len);
}
