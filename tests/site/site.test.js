// Browser tests of both controls on the site that test.sh serves at SITE_URL: the example page
// and the test pages beside it, in Debian's chromium driven by playwright-core.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { chromium } = require('playwright-core');

const SITE = process.env.SITE_URL || 'http://127.0.0.1:8080/';
let browser;

before(async () => {
	// The first request compiles the site, which takes a while after a start.
	for (let i = 0; ; i++) {
		try {
			if ((await fetch(SITE + 'Default.aspx')).ok)
				break;
		} catch (e) {
		}
		if (i > 90)
			throw new Error('the site does not answer at ' + SITE);
		await new Promise(r => setTimeout(r, 2000));
	}
	browser = await chromium.launch({ executablePath: '/usr/bin/chromium', args: ['--no-sandbox', '--disable-gpu',
		'--no-first-run', '--disable-background-networking', '--disable-component-update', '--disable-sync'] });
});

after(async () => {
	if (browser)
		await browser.close();
});

async function open(path) {
	const page = await browser.newPage({ viewport: { width: 900, height: 500 } });
	const errors = [];
	page.on('pageerror', e => errors.push(e.message));
	page.on('dialog', d => { errors.push(d.message()); d.dismiss(); });
	await page.goto(SITE + path);
	page.errors = errors;
	return page;
}

function state(page, ids) {
	return page.evaluate(ids => {
		const r = {};
		for (const id of ids) {
			const o = document.getElementById(id);
			r[id] = o.tagName == 'INPUT' ? o.value : { css: o.className, height: o.offsetHeight, top: o.scrollTop };
		}
		return r;
	}, ids);
}

async function postBack(page, click) {
	await Promise.all([page.waitForNavigation(), page.click(click)]);
}

test('a click on a parent slides its box open, closes the other, and changes looks and the selection', async () => {
	const page = await open('Default.aspx');
	const ids = ['Fruit', '__Fruit', 'Vegetables', '__Vegetables', 'h_Menu1'];
	assert.strictEqual(await page.evaluate(() => document.getElementById('Menu1').style.visibility), 'visible');
	let s = await state(page, ids);
	assert.deepStrictEqual([s.Fruit.css, s.__Fruit.height, s.__Vegetables.height, s.h_Menu1], ['Parent', 0, 0, '']);

	await page.click('#Fruit');
	await page.waitForTimeout(400);
	s = await state(page, ids);
	assert.deepStrictEqual([s.Fruit.css, s.__Fruit.height, s.h_Menu1], ['ParentSelected', 90, 'Fruit']);
	await page.hover('#Apple');
	assert.strictEqual((await state(page, ['Apple'])).Apple.css, 'ChildOver');
	await page.hover('#Vegetables');
	assert.deepStrictEqual([(await state(page, ['Apple'])).Apple.css, (await state(page, ['Vegetables'])).Vegetables.css], ['Child', 'ParentOver']);

	await page.click('#Vegetables');
	await page.waitForTimeout(400);
	s = await state(page, ids);
	assert.deepStrictEqual([s.Fruit.css, s.__Fruit.height, s.Vegetables.css, s.__Vegetables.height, s.h_Menu1],
		['Parent', 0, 'ParentSelected', 90, 'Vegetables']);

	// Closing the box of the selected parent leaves nothing selected.
	await page.click('#Vegetables');
	await page.waitForTimeout(400);
	s = await state(page, ids);
	assert.deepStrictEqual([s.Vegetables.css, s.__Vegetables.height, s.h_Menu1], ['Parent', 0, '-1']);

	// An item's OnClientClick still runs after the menu's own handling.
	await page.click('#Help');
	assert.deepStrictEqual([await page.title(), (await state(page, ['h_Menu1'])).h_Menu1], ['Help', 'Help']);
	assert.deepStrictEqual(page.errors, []);
	await page.close();
});

test('a child posts back through AutoPostBack, fires its Click, and keeps selection and scroll offset', async () => {
	const page = await open('Default.aspx');
	await page.click('#Fruit');
	await page.waitForTimeout(400);
	await page.evaluate(() => { document.getElementById('__Fruit').scrollTop = 30; });
	await page.waitForFunction(() => document.getElementById('h_Menu1scroll').value == '30');
	await postBack(page, '#Pear');

	assert.strictEqual(await page.textContent('#Splitter1_ctl01_Clicked'), 'Pear clicked, SelectedId Pear');
	const s = await state(page, ['Fruit', '__Fruit', 'Pear', 'Apple']);
	assert.deepStrictEqual([s.Fruit.css, s.__Fruit.height, s.__Fruit.top, s.Pear.css, s.Apple.css],
		['ParentSelected', 90, 30, 'ChildSelected', 'Child']);
	assert.deepStrictEqual(page.errors, []);
	await page.close();
});

test('items added from code keep their order across a postback', async () => {
	const page = await open('Code.aspx');
	const order = () => page.evaluate(() => Array.prototype.map.call(document.querySelectorAll('#Built div'), o => o.id).join(' '));
	assert.strictEqual(await order(), 'P0 __P0 C0 P1 __P1 C1 C2');
	await postBack(page, '#Post');
	assert.strictEqual(await order(), 'P0 __P0 C0 P1 __P1 C1 C2');
	assert.strictEqual(await page.textContent('#C2'), 'Twolinesoftext');
	await page.close();
});

test('a height of 0 sizes the boxes to their content, at least MinimumChildrenHeight', async () => {
	const page = await open('Code.aspx');
	await page.click('#P0');
	await page.waitForTimeout(300);
	assert.strictEqual((await state(page, ['__P0'])).__P0.height, 50);
	await page.click('#P1');
	await page.waitForTimeout(600);
	const s = await state(page, ['__P0', '__P1']);
	const content = await page.evaluate(() => document.getElementById('C1').offsetHeight + document.getElementById('C2').offsetHeight);
	assert.deepStrictEqual([s.__P0.height, s.__P1.height], [0, content]);
	assert.ok(content > 50);
	await page.close();
});

test('a menu and its settings are read from the XML file in XmlPath', async () => {
	const page = await open('Xml.aspx');
	const s = await state(page, ['Sky', '__Sky', 'Sun', 'Moon']);
	assert.deepStrictEqual([s.Sky.css, s.__Sky.height, s.Sun.css, s.Moon.css], ['P', 40, 'C', 'C']);
	assert.strictEqual(await page.innerHTML('#Sun'), '<a href="sun.aspx?sm=Sun#top"><b>Sun</b></a>');
	assert.strictEqual(await page.textContent('#Moon'), 'Moon');
	await page.click('#Moon');
	assert.strictEqual((await state(page, ['h_FromXml'])).h_FromXml, 'Moon');
	await Promise.all([page.waitForNavigation(), page.evaluate(() => document.forms[0].submit())]);
	assert.ok((await page.content()).includes('new SlideMenu("FromXml", "Moon", '));
	await page.close();
});

test('the divider drags within WidthLeftMin and WidthLeftMax, and the cookie keeps the width', async () => {
	const page = await open('Default.aspx');
	const left = () => page.evaluate(() => document.getElementById('__Splitter1LD').offsetWidth);
	const drag = async (x) => {
		const box = await page.locator('#__Splitter1Mid').boundingBox();
		await page.mouse.move(box.x + 2, box.y + 20);
		await page.mouse.down();
		await page.mouse.move(x, 100, { steps: 5 });
		await page.mouse.up();
	};
	assert.strictEqual(await left(), 200);
	const panels = await page.evaluate(() => [document.getElementById('Splitter1').offsetWidth,
		document.getElementById('__Splitter1RD').offsetHeight, window.innerHeight]);
	assert.deepStrictEqual(panels, [900, 470, 500]);

	await drag(700);
	assert.strictEqual(await left(), 400);
	await page.reload();
	assert.strictEqual(await left(), 400);
	await drag(20);
	assert.strictEqual(await left(), 150);
	await drag(250);
	assert.strictEqual(await left(), 250);
	assert.strictEqual(await page.evaluate(() => document.getElementById('__Splitter1RD').offsetWidth
		+ document.getElementById('__Splitter1Mid').offsetWidth), 650);
	await page.close();
});

test('pages are loaded into the panels from LeftPanelUrl and RightPanelUrl', async () => {
	const page = await open('Panels.aspx');
	await page.waitForFunction(() => window.frames.length == 2 && window.frames[0].document.getElementById('loaded'));
	assert.strictEqual(await page.evaluate(() => document.getElementById('Urls').offsetWidth), 600);
	assert.strictEqual(await page.frames()[1].textContent('#loaded'), 'Loaded into a panel');
	assert.match(await page.frames()[2].url(), /menu\.xml$/);
	assert.doesNotMatch(await page.textContent('#Urls'), /own/);
	await page.close();
});

test('scroll offsets of both panels come back after a postback, with synchronized scrolling', async () => {
	const page = await open('Scroll.aspx');
	assert.strictEqual(await page.evaluate(() => document.getElementById('Both').style.visibility), 'visible');
	await page.evaluate(() => { const o = document.getElementById('__BothLD'); o.scrollTop = 200; o.scrollLeft = 50; });
	await page.waitForFunction(() => document.getElementById('h_Bothry').value == '200');
	await page.evaluate(() => { document.getElementById('__BothRD').scrollTop = 260; });
	await page.waitForFunction(() => document.getElementById('h_Bothly').value == '260');
	const fields = ['h_Bothlx', 'h_Bothly', 'h_Bothrx', 'h_Bothry'];
	assert.deepStrictEqual(Object.values(await state(page, fields)), ['50', '260', '50', '260']);

	await postBack(page, '#Post');
	assert.deepStrictEqual(Object.values(await state(page, fields)), ['50', '260', '50', '260']);
	const offsets = await page.evaluate(() => ['__BothLD', '__BothRD'].map(id =>
		[document.getElementById(id).scrollLeft, document.getElementById(id).scrollTop]));
	assert.deepStrictEqual(offsets, [[50, 260], [50, 260]]);
	assert.deepStrictEqual(page.errors, []);
	await page.close();
});
