/*
 * Stand-in for NetRS.dll, the NVR's native relay-client library (built here as libNetRS.so).
 * It connects over TCP to the NVR server (stubs/NvrServer), logs in with ID and password, sends
 * relay commands and hands each reply to the program's callbacks, which run on a worker thread
 * of this library as they would with the real one.
 *
 * Frames on the wire (both ways): "|V4|", int32 length (little-endian) of what follows, int32
 * command code, 2 reserved bytes, then the payload.
 *   NETRS_CMD_LOGIN  client: "<id>\0<pw>\0<process>\0"; server: "1" accepted, anything else refused
 *   NETRS_CMD_RELAY  client: a relay command ("1102", "1236Index=..."); server: its reply
 *                    (4-digit code + payload), handed to the RelayCommand callback
 *   NETRS_CMD_VIDEO  server: a live frame of a channel the program selected ("1208<mask>"):
 *                    int32 channel (zero-based), codec, frame type, width, height, then the
 *                    picture; handed to the RelayVideoData callback
 *   NETRS_CMD_AUDIO  server: live sound of a channel: int32 channel, codec, then the samples;
 *                    handed to the RelayAudioData callback
 * The connect callback is raised only when the login is accepted (reason 1). A failed connect or
 * a refused login raises nothing. A link that drops after login raises Disconnected; one closed
 * by DisconnectToHost or Close does not.
 * Strings passed in are zero-terminated (the programs' P/Invoke classes convert char[]).
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

#define NETRS_CMD_LOGIN  0x01000001
#define NETRS_CMD_RELAY  0x01000002
#define NETRS_CMD_VIDEO  0x01000003
#define NETRS_CMD_AUDIO  0x01000004
#define MAX_SESSIONS     64
#define MAX_FRAME        (4 * 1024 * 1024)

typedef void (*ConnectResultCB)(int sock, int reason);
typedef void (*DisconnectedCB)(int sock, int reason);
typedef void (*RelayCommandCB)(int sock, char *data, int size);
typedef void (*RelayVideoDataCB)(int sock, int channel, char *data, int size, int codec, int frameType, int width, int height, int reserved);
typedef void (*RelayAudioDataCB)(int sock, int channel, char *data, int size, int codec, int reserved);

typedef struct {
    int used;
    int fd;              /* -1 until connected */
    int closing;         /* set by DisconnectToHost / Close: no Disconnected callback */
    int connected;       /* login accepted */
    char ip[64];
    char id[128];
    char pw[128];
    unsigned int port;
    pthread_mutex_t send_lock;
} Session;

static Session sessions[MAX_SESSIONS];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t table_cond = PTHREAD_COND_INITIALIZER;
static volatile ConnectResultCB cb_connect;
static volatile DisconnectedCB cb_disconnected;
static volatile RelayCommandCB cb_relay;
static volatile RelayVideoDataCB cb_video;
static volatile RelayAudioDataCB cb_audio;
static char process_name[128];

static int write_all(int fd, const void *buf, size_t len)
{
    const char *p = buf;
    while (len > 0) {
        ssize_t n = send(fd, p, len, MSG_NOSIGNAL);
        if (n <= 0)
            return -1;
        p += n;
        len -= (size_t)n;
    }
    return 0;
}

static int read_all(int fd, void *buf, size_t len)
{
    char *p = buf;
    while (len > 0) {
        ssize_t n = recv(fd, p, len, 0);
        if (n <= 0)
            return -1;
        p += n;
        len -= (size_t)n;
    }
    return 0;
}

static int send_frame(int fd, int cmd, const char *payload, int len)
{
    size_t total = 4 + 4 + 4 + 2 + (size_t)len;
    char *buf = malloc(total);
    int32_t flen = 4 + 2 + len;
    int32_t fcmd = cmd;
    int rc;
    if (buf == NULL)
        return -1;
    memcpy(buf, "|V4|", 4);
    memcpy(buf + 4, &flen, 4);   /* little-endian hosts only, as the NVR's own frames */
    memcpy(buf + 8, &fcmd, 4);
    buf[12] = 0;
    buf[13] = 0;
    if (len > 0)
        memcpy(buf + 14, payload, (size_t)len);
    rc = write_all(fd, buf, total);
    free(buf);
    return rc;
}

/* Reads one frame; *payload is malloc'd with a terminating zero. Returns 0 or -1. */
static int read_frame(int fd, int *cmd, char **payload, int *len)
{
    char head[8];
    int32_t flen, fcmd;
    char reserved[2];
    if (read_all(fd, head, 8) < 0 || memcmp(head, "|V4|", 4) != 0)
        return -1;
    memcpy(&flen, head + 4, 4);
    if (flen < 6 || flen > MAX_FRAME)
        return -1;
    if (read_all(fd, &fcmd, 4) < 0 || read_all(fd, reserved, 2) < 0)
        return -1;
    *len = flen - 6;
    *payload = malloc((size_t)*len + 1);
    if (*payload == NULL)
        return -1;
    if (*len > 0 && read_all(fd, *payload, (size_t)*len) < 0) {
        free(*payload);
        return -1;
    }
    (*payload)[*len] = 0;
    *cmd = fcmd;
    return 0;
}

static void free_session(int idx)
{
    pthread_mutex_lock(&table_lock);
    if (sessions[idx].fd >= 0)
        close(sessions[idx].fd);
    sessions[idx].fd = -1;
    sessions[idx].used = 0;
    sessions[idx].connected = 0;
    pthread_cond_broadcast(&table_cond);
    pthread_mutex_unlock(&table_lock);
}

static int open_socket(Session *s)
{
    struct sockaddr_in addr;
    int fd = socket(AF_INET, SOCK_STREAM, 0);
    int one = 1;
    if (fd < 0)
        return -1;
    memset(&addr, 0, sizeof(addr));
    addr.sin_family = AF_INET;
    addr.sin_port = htons((uint16_t)s->port);
    if (inet_pton(AF_INET, s->ip, &addr.sin_addr) != 1 || connect(fd, (struct sockaddr *)&addr, sizeof(addr)) < 0) {
        close(fd);
        return -1;
    }
    setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof(one));
    return fd;
}

static void *session_thread(void *arg)
{
    int idx = (int)(intptr_t)arg;
    Session *s = &sessions[idx];
    char login[512];
    int n, cmd, len, fd;
    char *payload = NULL;

    fd = open_socket(s);
    pthread_mutex_lock(&table_lock);
    if (s->closing) {
        pthread_mutex_unlock(&table_lock);
        if (fd >= 0)
            close(fd);
        free_session(idx);
        return NULL;
    }
    s->fd = fd;
    pthread_mutex_unlock(&table_lock);
    if (fd < 0) {
        free_session(idx);
        return NULL;
    }

    n = snprintf(login, sizeof(login), "%s%c%s%c%s", s->id, 0, s->pw, 0, process_name) + 1;
    if (send_frame(fd, NETRS_CMD_LOGIN, login, n) < 0
        || read_frame(fd, &cmd, &payload, &len) < 0
        || cmd != NETRS_CMD_LOGIN || len < 1 || payload[0] != '1') {
        free(payload);
        free_session(idx);
        return NULL;
    }
    free(payload);
    payload = NULL;

    s->connected = 1;
    if (!s->closing && cb_connect)
        cb_connect(idx, 1);

    while (read_frame(fd, &cmd, &payload, &len) == 0) {
        int32_t h[5];
        if (cmd == NETRS_CMD_RELAY && !s->closing && cb_relay)
            cb_relay(idx, payload, len);
        else if (cmd == NETRS_CMD_VIDEO && len >= 20 && !s->closing && cb_video) {
            memcpy(h, payload, 20);
            cb_video(idx, h[0], payload + 20, len - 20, h[1], h[2], h[3], h[4], 0);
        } else if (cmd == NETRS_CMD_AUDIO && len >= 8 && !s->closing && cb_audio) {
            memcpy(h, payload, 8);
            cb_audio(idx, h[0], payload + 8, len - 8, h[1], 0);
        }
        free(payload);
        payload = NULL;
    }

    if (!s->closing && cb_disconnected)
        cb_disconnected(idx, 0);
    free_session(idx);
    return NULL;
}

static void find_process_name(void)
{
    /* The program's own name as the server lists it among the connected clients: the first
     * argument ending in ".exe" (a program run by mono), else the executable's name. */
    char buf[4096];
    size_t n = 0;
    FILE *f = fopen("/proc/self/cmdline", "rb");
    process_name[0] = 0;
    if (f != NULL) {
        n = fread(buf, 1, sizeof(buf) - 1, f);
        fclose(f);
    }
    buf[n] = 0;
    for (size_t i = 0; i < n; i += strlen(buf + i) + 1) {
        const char *arg = buf + i;
        size_t l = strlen(arg);
        if (l > 4 && strcmp(arg + l - 4, ".exe") == 0) {
            const char *base = strrchr(arg, '/');
            snprintf(process_name, sizeof(process_name), "%s", base ? base + 1 : arg);
            return;
        }
    }
    f = fopen("/proc/self/comm", "r");
    if (f != NULL) {
        if (fgets(process_name, sizeof(process_name), f) != NULL)
            process_name[strcspn(process_name, "\n")] = 0;
        fclose(f);
    }
}

void Open(void)
{
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_SESSIONS; i++) {
        if (!sessions[i].used) {
            sessions[i].fd = -1;
            pthread_mutex_init(&sessions[i].send_lock, NULL);
        }
    }
    pthread_mutex_unlock(&table_lock);
    find_process_name();
}

void NET_SetCB_ConnectResult(ConnectResultCB cb) { cb_connect = cb; }
void NET_SetCB_Disconnected(DisconnectedCB cb) { cb_disconnected = cb; }
void NET_SetCB_RelayCommand(RelayCommandCB cb) { cb_relay = cb; }
void NET_SetCB_RelayVideoData(RelayVideoDataCB cb) { cb_video = cb; }
void NET_SetCB_RelayAudioData(RelayAudioDataCB cb) { cb_audio = cb; }

/* Starts connecting and returns the session index at once; the result comes through the
 * connect callback. -1 when no session is free. */
int ConnectToHost(const char *ip, const char *id, const char *pw, unsigned int port, int flag)
{
    int idx = -1;
    pthread_t th;
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_SESSIONS; i++) {
        if (!sessions[i].used) {
            idx = i;
            break;
        }
    }
    if (idx >= 0) {
        Session *s = &sessions[idx];
        s->used = 1;
        s->fd = -1;
        s->closing = 0;
        s->connected = 0;
        snprintf(s->ip, sizeof(s->ip), "%s", ip ? ip : "");
        snprintf(s->id, sizeof(s->id), "%s", id ? id : "");
        snprintf(s->pw, sizeof(s->pw), "%s", pw ? pw : "");
        s->port = port;
        if (pthread_create(&th, NULL, session_thread, (void *)(intptr_t)idx) != 0) {
            s->used = 0;
            idx = -1;
        } else {
            pthread_detach(th);
        }
    }
    pthread_mutex_unlock(&table_lock);
    return idx;
}

void DisconnectToHost(int sock)
{
    if (sock < 0 || sock >= MAX_SESSIONS)
        return;
    pthread_mutex_lock(&table_lock);
    if (sessions[sock].used) {
        sessions[sock].closing = 1;
        if (sessions[sock].fd >= 0)
            shutdown(sessions[sock].fd, SHUT_RDWR);
    }
    pthread_mutex_unlock(&table_lock);
}

int NET_SendCommand(int sock, const char *data, int len)
{
    Session *s;
    int fd, rc;
    if (sock < 0 || sock >= MAX_SESSIONS || data == NULL || len < 0)
        return -1;
    s = &sessions[sock];
    pthread_mutex_lock(&table_lock);
    fd = (s->used && s->connected && !s->closing) ? s->fd : -1;
    pthread_mutex_unlock(&table_lock);
    if (fd < 0)
        return -1;
    pthread_mutex_lock(&s->send_lock);
    rc = send_frame(fd, NETRS_CMD_RELAY, data, len);
    pthread_mutex_unlock(&s->send_lock);
    return rc < 0 ? -1 : len;
}

/* Closes every session and waits (at most 2 s) until their threads are done, so that no
 * callback runs after Close returns. */
void Close(void)
{
    struct timespec until;
    for (int i = 0; i < MAX_SESSIONS; i++)
        DisconnectToHost(i);
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += 2;
    pthread_mutex_lock(&table_lock);
    for (;;) {
        int busy = 0;
        for (int i = 0; i < MAX_SESSIONS; i++)
            busy |= sessions[i].used;
        if (!busy || pthread_cond_timedwait(&table_cond, &table_lock, &until) != 0)
            break;
    }
    pthread_mutex_unlock(&table_lock);
    cb_connect = NULL;
    cb_disconnected = NULL;
    cb_relay = NULL;
    cb_video = NULL;
    cb_audio = NULL;
}
