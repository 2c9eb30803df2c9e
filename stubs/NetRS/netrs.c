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
#define NETRS_CMD_LOGIN  0x01000001
#define NETRS_CMD_RELAY  0x01000002
#define NETRS_CMD_VIDEO  0x01000003
#define NETRS_CMD_AUDIO  0x01000004
#define MAX_FRAME        (4 * 1024 * 1024)

#include "../Common/relaylink.h"

typedef void (*RelayVideoDataCB)(int sock, int channel, char *data, int size, int codec, int frameType, int width, int height, int reserved);
typedef void (*RelayAudioDataCB)(int sock, int channel, char *data, int size, int codec, int reserved);

static volatile RelayVideoDataCB cb_video;
static volatile RelayAudioDataCB cb_audio;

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

int ConnectToHost(const char *ip, const char *id, const char *pw, unsigned int port, int flag)
{
    return start_session(ip, id, pw, port);
}

void DisconnectToHost(int sock)
{
    stop_session(sock);
}

int NET_SendCommand(int sock, const char *data, int len)
{
    if (data == NULL)
        return -1;
    return send_to(sock, NETRS_CMD_RELAY, data, len);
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
