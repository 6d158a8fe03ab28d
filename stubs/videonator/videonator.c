/* Stand-in for the native video plugin videonator_win32_x86: not the plugin. It reads the Ogg
   Theora headers of the bytes it is given (picture size, frame rate, duration from the last
   page's granule position) and keeps the play state and time; it decodes no picture. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

enum { getPow2Width, getPow2Height, play, stop, getRealWidth, getRealHeight, destroy, getDone,
       getDuration, pause, restart, getTimePos, getReadyFrames };

typedef void (*DebugFunction)(const char *);

static struct {
	int loaded, width, height, playing, done;
	double fps, duration, time;
	void *texture;
} video;
static DebugFunction debugFunction;

static uint32_t be(const unsigned char *p, int n)
{
	uint32_t v = 0;
	while (n--) v = v << 8 | *p++;
	return v;
}

static int pow2(int v)
{
	int p = 1;
	while (p < v) p <<= 1;
	return p;
}

/* Answers 0, or -2 where the bytes hold no Ogg Theora stream. */
int createVideoMem(const unsigned char *data, int size)
{
	int pos = 0, found = 0, shift = 0;
	uint32_t serial = 0;
	int64_t granule = 0;
	while (pos + 27 <= size && memcmp(data + pos, "OggS", 4) == 0) {
		const unsigned char *page = data + pos;
		int segments = page[26], body = pos + 27 + segments, length = 0, i;
		uint32_t pageSerial = page[14] | page[15] << 8 | page[16] << 16 | (uint32_t)page[17] << 24;
		int64_t pageGranule = 0;
		if (body > size) break;
		for (i = 0; i < segments; i++) length += page[27 + i];
		for (i = 7; i >= 0; i--) pageGranule = pageGranule << 8 | page[6 + i];
		if (body + length > size) break;
		if (!found && length >= 42 && memcmp(data + body, "\x80theora", 7) == 0) {
			const unsigned char *h = data + body;
			found = 1;
			serial = pageSerial;
			video.width = be(h + 14, 3);
			video.height = be(h + 17, 3);
			video.fps = be(h + 26, 4) ? (double)be(h + 22, 4) / be(h + 26, 4) : 0;
			shift = (h[40] & 3) << 3 | h[41] >> 5;
		} else if (found && pageSerial == serial && pageGranule > 0) {
			granule = pageGranule;
		}
		pos = body + length;
	}
	if (!found || video.fps <= 0) {
		video.loaded = 0;
		return -2;
	}
	/* The granule position counts key frames above the shift and frames since one below it. */
	video.duration = ((granule >> shift) + (granule & ((1 << shift) - 1))) / video.fps;
	video.loaded = 1;
	video.playing = video.done = 0;
	video.time = 0;
	return 0;
}

/* The stand-in's own line on standard output for each change of the play state. */
static int report(const char *event)
{
	printf("videonator: %s at %d ms\n", event, (int)(video.time * 1000));
	fflush(stdout);
	return 1;
}

int getSetParam(int param)
{
	if (!video.loaded) return 0;
	switch (param) {
	case getPow2Width: return pow2(video.width);
	case getPow2Height: return pow2(video.height);
	case getRealWidth: return video.width;
	case getRealHeight: return video.height;
	case getDuration: return (int)(video.duration * 1000);
	case getDone: return video.done;
	case getTimePos: return (int)(video.time * 1000);
	case getReadyFrames: return (int)(video.time * video.fps);
	case play: video.playing = 1; return report("play");
	case pause: video.playing = 0; return report("pause");
	case stop: video.playing = 0; video.time = 0; return report("stop");
	case restart: video.playing = 1; video.done = 0; video.time = 0; return report("restart");
	case destroy: video.loaded = 0; return report("destroy");
	}
	return 0;
}

void assignTimeFromUnity(float t)
{
	if (!video.loaded || !video.playing) return;
	video.time += t;
	if (video.time >= video.duration) {
		video.time = video.duration;
		video.playing = 0;
		video.done = 1;
		report("done");
	}
}

void assignTextureFromUnity(void *texture)
{
	video.texture = texture;
}

void setDebugFunction(DebugFunction fp)
{
	debugFunction = fp;
}
