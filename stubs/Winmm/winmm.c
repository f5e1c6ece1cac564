/* Stand-in for winmm.dll (Windows' multimedia library), not the real library: only the MIDI input
 * calls the plug-in makes. One input device stands here when the environment variable RENRETOR_MIDI_IN
 * names a readable file of MIDI messages; none when it is unset or the file is missing.
 * The file holds one message a line, its bytes in hex (status data1 data2, e.g. "90 3C 64" for a note
 * on of middle C at velocity 100); '#' starts a comment. midiInStart delivers every message already in
 * the file to the callback given to midiInOpen (MIM_DATA, bytes packed low byte first, time stamp in
 * milliseconds since the start), in order, before it returns; while started, lines appended to the
 * file are delivered as they come. Mono loads this library in place of winmm.dll through the dllmap
 * in RenreTor.gha.config. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_ALLOCATED 4
#define MMSYSERR_INVALHANDLE 5
#define CALLBACK_TYPEMASK 0x70000
#define CALLBACK_FUNCTION 0x30000
#define MIM_OPEN 0x3C1
#define MIM_CLOSE 0x3C2
#define MIM_DATA 0x3C3

typedef void (*MidiInProc)(void *handle, uint32_t message, void *instance, uint32_t param1, uint32_t param2);

typedef struct MidiIn
{
    MidiInProc callback;
    void *instance;
    char *path;
    long offset;       /* bytes of the file delivered so far */
    long line;         /* lines of the file read so far */
    struct timespec started;
    int running;
    pthread_t watcher;
    pthread_mutex_t lock;
} MidiIn;

static MidiIn *s_open; /* the one device, while open */

static const char *DevicePath(void)
{
    const char *path = getenv("RENRETOR_MIDI_IN");
    if (path == NULL || path[0] == '\0') return NULL;
    FILE *f = fopen(path, "rb");
    if (f == NULL) return NULL;
    fclose(f);
    return path;
}

static void Send(MidiIn *m, uint32_t message, uint32_t param1, uint32_t param2)
{
    if (m->callback != NULL) m->callback(m, message, m->instance, param1, param2);
}

static uint32_t Elapsed(MidiIn *m)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (uint32_t)((now.tv_sec - m->started.tv_sec) * 1000 + (now.tv_nsec - m->started.tv_nsec) / 1000000);
}

/* One line of the file: up to three hex bytes, packed status | data1 << 8 | data2 << 16. */
static int ParseLine(char *text, uint32_t *packed)
{
    char *hash = strchr(text, '#');
    if (hash != NULL) *hash = '\0';
    uint32_t value = 0;
    int count = 0;
    char *rest;
    for (char *token = strtok_r(text, " \t\r\n,", &rest); token != NULL; token = strtok_r(NULL, " \t\r\n,", &rest))
    {
        char *end;
        unsigned long b = strtoul(token, &end, 16);
        if (*end != '\0' || b > 0xFF || count == 3) return -1;
        value |= (uint32_t)b << (8 * count++);
    }
    if (count == 0) return 0;
    if ((value & 0x80) == 0) return -1; /* a message starts with a status byte */
    *packed = value;
    return 1;
}

/* Delivers the lines past the offset; a last line with no line end waits unless whole is set. */
static void Deliver(MidiIn *m, int whole)
{
    FILE *f = fopen(m->path, "rb");
    if (f == NULL) return;
    if (fseek(f, m->offset, SEEK_SET) == 0)
    {
        char text[256];
        while (fgets(text, sizeof text, f) != NULL)
        {
            size_t n = strlen(text);
            int ended = n > 0 && text[n - 1] == '\n';
            if (!ended && !whole && feof(f)) break; /* a line still being written */
            m->offset += (long)n;
            m->line++;
            uint32_t packed;
            int parsed = ParseLine(text, &packed);
            if (parsed > 0) Send(m, MIM_DATA, packed, Elapsed(m));
            else if (parsed < 0) fprintf(stderr, "winmm stand-in: %s:%ld is no MIDI message\n", m->path, m->line);
        }
    }
    fclose(f);
}

static void *Watch(void *arg)
{
    MidiIn *m = (MidiIn *)arg;
    for (;;)
    {
        usleep(20000);
        pthread_mutex_lock(&m->lock);
        int running = m->running;
        if (running) Deliver(m, 0);
        pthread_mutex_unlock(&m->lock);
        if (!running) return NULL;
    }
}

int midiInGetNumDevs(void)
{
    return DevicePath() != NULL ? 1 : 0;
}

int midiInOpen(void **handle, int deviceId, MidiInProc callback, void *instance, int flags)
{
    if (handle != NULL) *handle = NULL;
    const char *path = DevicePath();
    if (path == NULL || deviceId != 0) return MMSYSERR_BADDEVICEID;
    if (s_open != NULL) return MMSYSERR_ALLOCATED;
    MidiIn *m = (MidiIn *)calloc(1, sizeof(MidiIn));
    m->callback = (flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION ? callback : NULL;
    m->instance = instance;
    m->path = strdup(path);
    pthread_mutex_init(&m->lock, NULL);
    s_open = m;
    if (handle != NULL) *handle = m;
    Send(m, MIM_OPEN, 0, 0);
    return MMSYSERR_NOERROR;
}

int midiInStart(void *handle)
{
    MidiIn *m = (MidiIn *)handle;
    if (m == NULL || m != s_open) return MMSYSERR_INVALHANDLE;
    if (m->running) return MMSYSERR_NOERROR;
    clock_gettime(CLOCK_MONOTONIC, &m->started);
    Deliver(m, 1);
    m->running = 1;
    pthread_create(&m->watcher, NULL, Watch, m);
    return MMSYSERR_NOERROR;
}

int midiInStop(void *handle)
{
    MidiIn *m = (MidiIn *)handle;
    if (m == NULL || m != s_open) return MMSYSERR_INVALHANDLE;
    if (!m->running) return MMSYSERR_NOERROR;
    pthread_mutex_lock(&m->lock);
    m->running = 0;
    pthread_mutex_unlock(&m->lock);
    pthread_join(m->watcher, NULL);
    return MMSYSERR_NOERROR;
}

int midiInClose(void *handle)
{
    MidiIn *m = (MidiIn *)handle;
    if (m == NULL || m != s_open) return MMSYSERR_INVALHANDLE;
    midiInStop(m);
    Send(m, MIM_CLOSE, 0, 0);
    s_open = NULL;
    pthread_mutex_destroy(&m->lock);
    free(m->path);
    free(m);
    return MMSYSERR_NOERROR;
}
